/*
 * Defines the probe settings object and the GET command that reads one probe. The command sends
 * "temp" with the probe index, and Json.NET maps the reply object's properties onto
 * TemperatureProbe by name. ToJObject turns a probe back into JSON for the set command.
 */
namespace BCSNet.Core
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class TemperatureProbe
    {
        public string name { get; set; }
        
        public int? temp { get; set; }
        
        public int? setpoint { get; set; }
        
        public int? resistance { get; set; }
        
        public bool enabled { get; set; }

        public double[] coefficients { get; set; }

        /// <summary>
        /// All six properties are written, so a null temp, setpoint, resistance or coefficients
        /// goes out as JSON null.
        /// </summary>
        internal JObject ToJObject()
        {
            return new JObject(
                new JProperty("name", this.name),
                new JProperty("temp", this.temp),
                new JProperty("setpoint", this.setpoint),
                new JProperty("resistance", this.resistance),
                new JProperty("enabled", this.enabled),
                new JProperty("coefficients", this.coefficients));
        }
    }

    internal sealed class GetTemperatureProbeCommand : BCSGetCommand<TemperatureProbe>
    {
        protected override string Command { get { return "temp"; } }

        protected override TemperatureProbe ParseResponse(JObject response)
        {
            return response.ToObject<TemperatureProbe>();
        }
    }
}
