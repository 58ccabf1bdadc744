/*
 * Sends one command to the device over HTTP and returns its JSON reply. SendMessage builds the URL
 * from address, port, command and optional index, adds Basic authorization when both username and
 * password are set, and writes the parameter as the body for POST only. It then reads the reply,
 * and Parse wraps a reply that is not a JSON object so callers get a JObject.
 */
using System;
using System.Text;

namespace BCSNet.Core
{
    using System.IO;
    using System.Net;
    using Newtonsoft.Json.Linq;

    public class BCSWebConnection : IBCSConnection
    {
        private string address;
        private int port;
        private string username;
        private string password;

        public BCSWebConnection(string address, string username, string password, int port = 80)
        {
            if (string.IsNullOrEmpty(address))
            {
                throw new ArgumentNullException("address");
            }

            this.address = address;
            this.port = port;
            this.username = username;
            this.password = password;
        }

        public string Address { get { return this.address; } }
        public int Port { get { return this.port; } }

        public JObject SendMessage(
            string command,
            string requestMethod,
            int? index,
            JObject parameter)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create("http://" + this.address + ":" + this.port + "/api/" + command + ((index == null) ? string.Empty : '/' + index.ToString()));
            httpRequest.ContentType = "text/json";
            httpRequest.Method = requestMethod;
            // Authorization is added only when both username and password are non-empty; if either
            // is missing, the request goes without it.
            if (!(string.IsNullOrEmpty(this.username) || string.IsNullOrEmpty(this.password)))
            {
                // Credentials are joined as user:password, encoded as ISO-8859-1 bytes and then as
                // Base64, as HTTP Basic authentication expects.
                string encoded = System.Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(this.username + ":" + this.password));
                httpRequest.Headers.Add("Authorization", "Basic " + encoded);
            }

            // A GET never sends a body, even with a parameter; the check compares against the
            // enum's text, so requestMethod must be exactly "POST".
            if (parameter != null && requestMethod == RequestMethod.POST.ToString())
            {
                using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    streamWriter.Write(parameter.ToString());

                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }

            // GetResponse throws WebException on HTTP error statuses, and it passes to the caller
            // unchanged.
            using (WebResponse httpResponse = httpRequest.GetResponse())
            {
                using (Stream responseStream = httpResponse.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(responseStream))
                    {
                        string responseFromServer = streamReader.ReadToEnd();
                        // An empty reply body becomes NoResponseException rather than a parse
                        // error.
                        if (string.IsNullOrEmpty(responseFromServer))
                        {
                            throw new NoResponseException();
                        }

                        // The device tells of a missing resource by a reply text that starts
                        // with "404" ("404 Not Found"); a JSON object or array never does.
                        if (responseFromServer.StartsWith("404", StringComparison.Ordinal))
                        {
                            throw new DoesNotExistException();
                        }

                        // A reply that is a JSON array, such as /api/temp's readings, comes back
                        // as the one property of a JObject, named after the command.
                        return this.Parse(command, responseFromServer);
                    }
                }
            }
        }

        private JObject Parse(string command, string responseFromServer)
        {
            // JToken.Parse throws on text that is not valid JSON.
            JToken reply = JToken.Parse(responseFromServer);
            // A scalar reply is wrapped the same way: for command "temp", a reply of true gives
            // {"temp": true}.
            return reply as JObject ?? new JObject(new JProperty(command, reply));
        }
    }
}
