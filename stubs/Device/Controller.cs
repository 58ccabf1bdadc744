// A stand-in for the brewery controller's HTTP JSON API (/api/temp, /api/temp/{index}): not the
// device, only a plain program that holds its temperature probes in memory and answers from them,
// so that the library, its example and its tests have something to talk to.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BCSNet.Device
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Serves the probes it is given on http://localhost:{port}/api/temp until it is disposed.
    /// </summary>
    public class Controller : IDisposable
    {
        private static readonly string[] Settings = { "name", "setpoint", "resistance", "enabled", "coefficients" };

        private HttpListener listener = new HttpListener();
        private JArray probes;
        private string authorization;

        /// <summary>
        /// Given a username, every request must carry the matching HTTP Basic login, else it is
        /// answered with 401.
        /// </summary>
        public Controller(int port, JArray probes, string username = null, string password = null)
        {
            this.probes = probes;
            if (username != null)
            {
                this.authorization = "Basic " + Convert.ToBase64String(Encoding.Latin1.GetBytes(username + ":" + password));
            }

            this.listener.Prefixes.Add("http://localhost:" + port + "/");
            this.listener.Start();
            Task.Run(this.Serve);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Device PORT PROBES.json [USERNAME PASSWORD]");
                Environment.Exit(2);
            }

            JArray probes = JArray.Parse(File.ReadAllText(args[1]));
            using (new Controller(int.Parse(args[0]), probes, args.Length > 3 ? args[2] : null, args.Length > 3 ? args[3] : null))
            {
                Console.WriteLine("Stand-in controller on http://localhost:" + args[0] + "/api/temp with " + probes.Count + " probes; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception) when (!this.listener.IsListening)
                {
                    return;
                }

                string reply = this.Answer(context.Request, context.Response);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Like the device, a missing resource is told in the reply's text, not by its status.
        /// </summary>
        private string Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (this.authorization != null && request.Headers["Authorization"] != this.authorization)
            {
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"controller\"");
                return "401 Unauthorized";
            }

            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            int index;
            lock (this.probes)
            {
                if (path.Length < 2 || path[0] != "api" || path[1] != "temp" || path.Length > 3)
                {
                    return "404 Not Found";
                }

                if (path.Length == 2)
                {
                    return new JArray(this.probes.Select(probe => probe["temp"])).ToString();
                }

                if (!int.TryParse(path[2], out index) || index < 0 || index >= this.probes.Count)
                {
                    return "404 Not Found";
                }

                if (request.HttpMethod == "POST")
                {
                    JObject posted = JObject.Parse(new StreamReader(request.InputStream).ReadToEnd());
                    foreach (string setting in Settings)
                    {
                        this.probes[index][setting] = posted[setting];
                    }
                }

                return this.probes[index].ToString();
            }
        }
    }
}
