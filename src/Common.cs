using System;

namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// These exceptions carry no message or data; the type alone identifies the failure.
    /// </summary>
    public class InvalidCommandException : Exception 
    {
    }

    public class InvalidCommandIndexException : Exception
    {
    }

    public class InvalidCommandParameterException : Exception
    {
    }

    public class InvalidResponseException : Exception
    {
    }

    public class NoResponseException : Exception
    {
    }

    public class TransmissionTimeoutException : Exception
    {
    }

    public class DoesNotExistException : Exception
    {
    }

    /// <summary>
    /// The single transport used by every command; a test double can stand in for the HTTP
    /// connection here. A reply that is a JSON array is returned as a JObject holding it under the
    /// command's name, e.g. {"temp": [680, 702]}.
    /// </summary>
    public interface IBCSConnection 
    {
        JObject SendMessage(
            string command, 
            string requestMethod, 
            int? index,
            JObject parameter);
    }

    public enum RequestMethod
    {
        GET,
        POST
    }
}
