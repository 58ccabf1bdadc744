namespace BCSNet.Core
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal sealed class GetTemperatureCommand : BCSGetCommand<int[]>
    {
        protected override string Command { get { return "temp"; } }

        /// <summary>
        /// The connection returns the device's array of readings, one per probe in probe order, as
        /// the reply object's "temp" property.
        /// </summary>
        protected override int[] ParseResponse(JObject response)
        {
            return response[this.Command].ToObject<int[]>();
        }
    }
}
