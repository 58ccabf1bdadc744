/*
 * Exercises BCSWrapper end to end. Each test starts a Controller in-process on a free loopback
 * port with seeded probe objects and optional credentials. It then points a BCSWebConnection at
 * that controller and checks what the wrapper reads or writes. Start must run before any
 * connection is made, and the using block disposes the controller when the test ends. One test
 * instead hands the wrapper a connection of its own, to check the commands the wrapper issues.
 */
using System;

namespace BCSNet.Tests
{
    using System.Net;
    using System.Net.Sockets;
    using BCSNet.Core;
    using BCSNet.Device;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// Each test runs BCSWrapper over BCSWebConnection against the stand-in controller, started
    /// in-process on a free port.
    /// </summary>
    public class WrapperTests
    {
        /// <summary>
        /// Every probe built here has the same resistance, enabled flag and two coefficients, so
        /// only name, temp and setpoint vary between tests; ReadsAProbe checks that the fixed
        /// fields come through intact.
        /// </summary>
        private static JObject Probe(string name, int temp, int setpoint)
        {
            return new JObject(
                new JProperty("name", name),
                new JProperty("temp", temp),
                new JProperty("setpoint", setpoint),
                new JProperty("resistance", 10000),
                new JProperty("enabled", true),
                new JProperty("coefficients", new JArray(0.001125, 0.000234)));
        }

        private static Controller Start(out int port, string username, string password, params JObject[] probes)
        {
            // Binding to port 0 lets the system pick an unused port, and the listener is stopped
            // at once so the Controller can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return new Controller(port, new JArray(probes), username, password);
        }

        [Fact]
        public void ReadsAllTemperaturesInProbeOrder()
        {
            int port;
            // The three seeded probes come back as a plain array of temps in the same order they
            // were seeded.
            using (Start(out port, null, null, Probe("HLT", 680, 1680), Probe("Mash Tun", 702, 1520), Probe("Boil Kettle", 1523, 2120)))
            {
                Assert.Equal(new[] { 680, 702, 1523 }, new BCSWrapper(new BCSWebConnection("localhost", null, null, port)).GetCurrentTemperatures());
            }
        }

        [Fact]
        public void ReadsAProbe()
        {
            int port;
            using (Start(out port, null, null, Probe("HLT", 680, 1680), Probe("Mash Tun", 702, 1520)))
            {
                TemperatureProbe probe = new BCSWrapper(new BCSWebConnection("localhost", null, null, port)).GetTemperatureProbe(1);

                Assert.Equal("Mash Tun", probe.name);
                Assert.Equal(702, probe.temp);
                Assert.Equal(1520, probe.setpoint);
                Assert.Equal(10000, probe.resistance);
                Assert.True(probe.enabled);
                Assert.Equal(new[] { 0.001125, 0.000234 }, probe.coefficients);
            }
        }

        [Fact]
        public void WritesAProbeThatTheControllerThenHolds()
        {
            int port;
            using (Start(out port, null, null, Probe("HLT", 680, 1680), Probe("Mash Tun", 702, 1520)))
            {
                // Empty strings as credentials still work against a controller started without a
                // login.
                BCSWrapper wrapper = new BCSWrapper(new BCSWebConnection("localhost", string.Empty, string.Empty, port));
                TemperatureProbe probe = wrapper.GetTemperatureProbe(0);
                probe.name = "Hot Liquor";
                probe.setpoint = 1700;
                probe.enabled = false;

                Assert.Equal("Hot Liquor", wrapper.SetTemperatureProbe(0, probe).name);
                TemperatureProbe stored = wrapper.GetTemperatureProbe(0);
                Assert.Equal("Hot Liquor", stored.name);
                Assert.Equal(1700, stored.setpoint);
                Assert.False(stored.enabled);
                // The reading stays 680 after the write, and probe 1 keeps its name, so a write
                // changes only the settings of the probe at the given index.
                Assert.Equal(680, stored.temp);
                Assert.Equal("Mash Tun", wrapper.GetTemperatureProbe(1).name);
            }
        }

        [Fact]
        public void LogsInWhereTheControllerAsksForALogin()
        {
            int port;
            using (Start(out port, "brewer", "s3cret", Probe("HLT", 680, 1680)))
            {
                Assert.Equal("HLT", new BCSWrapper(new BCSWebConnection("localhost", "brewer", "s3cret", port)).GetTemperatureProbe(0).name);

                // Without credentials the controller answers 401, which surfaces as a WebException
                // whose Response carries the status code; a wrong password is refused with a
                // WebException as well.
                WebException refused = Assert.Throws<WebException>(() => new BCSWrapper(new BCSWebConnection("localhost", null, null, port)).GetTemperatureProbe(0));
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
                Assert.Throws<WebException>(() => new BCSWrapper(new BCSWebConnection("localhost", "brewer", "wrong", port)).GetTemperatureProbe(0));
            }
        }

        [Fact]
        public void RefusesAMissingProbeAndAnEmptyAddressButReadsDataHolding404()
        {
            int port;
            using (Start(out port, null, null, Probe("HLT", 680, 1680)))
            {
                // With a single probe, index 1 is out of range, and the wrapper raises
                // DoesNotExistException rather than a web error.
                Assert.Throws<DoesNotExistException>(() => new BCSWrapper(new BCSWebConnection("localhost", null, null, port)).GetTemperatureProbe(1));
            }

            // Here the name, temp and setpoint all contain 404, so a read must not mistake these
            // values for a not-found answer.
            using (Start(out port, null, null, Probe("Fermenter 404", 1404, 1404)))
            {
                TemperatureProbe probe = new BCSWrapper(new BCSWebConnection("localhost", null, null, port)).GetTemperatureProbe(0);
                Assert.Equal(1404, probe.temp);
                Assert.Equal(1404, probe.setpoint);
            }

            // The constructor without a port rejects an empty address when it is built, before any
            // request is made.
            Assert.Throws<ArgumentNullException>(() => new BCSWebConnection(string.Empty, null, null));
        }

        [Fact]
        public void RunsOnACallersOwnConnection()
        {
            OwnConnection connection = new OwnConnection();
            BCSWrapper wrapper = new BCSWrapper(connection);

            Assert.Equal(new[] { 650, 655 }, wrapper.GetCurrentTemperatures());
            // A null index and a null parameter concatenate as nothing, which leaves two trailing
            // spaces; this shows GetCurrentTemperatures sends temp by GET with neither.
            Assert.Equal("temp GET  ", connection.Sent);
            // OwnConnection echoes the posted probe, so the setpoint returned is the one that was
            // sent; the write is a POST of temp with index 2 and the probe as parameter.
            Assert.Equal(1700, wrapper.SetTemperatureProbe(2, new TemperatureProbe { name = "HLT", setpoint = 1700 }).setpoint);
            Assert.Equal("temp POST 2 HLT", connection.Sent);
        }

        /// <summary>
        /// A caller's connection: it answers each command from memory and keeps what it was sent.
        /// </summary>
        private class OwnConnection : IBCSConnection
        {
            public string Sent { get; private set; }

            public JObject SendMessage(string command, string requestMethod, int? index, JObject parameter)
            {
                // Each call overwrites Sent, so only the most recent command is kept.
                this.Sent = command + " " + requestMethod + " " + index + " " + (parameter == null ? null : parameter["name"]);
                // Echoes any posted parameter back; with none, it answers with a fixed temp array
                // of two values.
                return parameter ?? JObject.Parse("{ \"temp\": [650, 655] }");
            }
        }
    }
}
