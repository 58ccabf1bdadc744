namespace BCSNet.Core
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal sealed class GetTemperatureCommand : BCSGetCommand<int[]>
    {
        protected override string Command { get { return "temp"; } }

        /// <summary>
        /// The connection only returns a JObject, so this reads the reply through ToObject as an
        /// int array.
        /// </summary>
        protected override int[] ParseResponse(JObject response)
        {
            return response.ToObject<int[]>();
        }
    }
}
