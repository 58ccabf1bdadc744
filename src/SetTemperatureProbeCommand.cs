/*
 * POSTs a probe's settings to "temp" at its index and maps the reply object back to a
 * TemperatureProbe by property name.
 */
namespace BCSNet.Core
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal sealed class SetTemperatureProbeCommand : BCSPostCommand<TemperatureProbe>
    {
        protected override string Command { get { return "temp"; } }

        protected override TemperatureProbe ParseResponse(JObject response)
        {
            return response.ToObject<TemperatureProbe>();
        }
    }
}
