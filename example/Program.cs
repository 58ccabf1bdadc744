/*
 * Command-line tool that reads all current temperatures and one probe from a controller over a web
 * connection and prints the probe as JSON. When a name and setpoint are also given, it writes them
 * to that probe and prints what the controller sends back. It returns 2 when there are too few
 * arguments, 1 on any exception and 0 otherwise.
 */
using System;

namespace BCSNet.Example
{
    using BCSNet.Core;
    using Newtonsoft.Json;

    /// <summary>
    /// Reads a controller's temperatures and one probe, and, given a name and a setpoint, writes
    /// them to that probe: Example ADDRESS USERNAME PASSWORD PORT PROBE [NAME SETPOINT].
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: Example ADDRESS USERNAME PASSWORD PORT PROBE [NAME SETPOINT]");
                return 2;
            }

            try
            {
                BCSWrapper wrapper = new BCSWrapper(new BCSWebConnection(args[0], args[1], args[2], int.Parse(args[3])));
                int probeIndex = int.Parse(args[4]);
                Console.WriteLine("Temperatures: " + string.Join(", ", wrapper.GetCurrentTemperatures()));
                TemperatureProbe probe = wrapper.GetTemperatureProbe(probeIndex);
                Console.WriteLine("Probe " + probeIndex + ": " + JsonConvert.SerializeObject(probe));
                // A write happens only with seven or more arguments, so a name given without a
                // setpoint is ignored. The other fields of the probe are sent back exactly as they
                // were read.
                if (args.Length > 6)
                {
                    probe.name = args[5];
                    probe.setpoint = int.Parse(args[6]);
                    probe = wrapper.SetTemperatureProbe(probeIndex, probe);
                    Console.WriteLine("Written, the controller answers: " + JsonConvert.SerializeObject(probe));
                }

                return 0;
            }
            catch (Exception e)
            {
                // Bad numbers rejected by int.Parse also end up here and are reported by exception
                // type, such as FormatException.
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
