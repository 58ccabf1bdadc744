/*
 * Public entry point that builds a fresh command object for each call and runs it on the
 * connection given at construction. Reads use GET commands on "temp"; SetTemperatureProbe posts
 * the probe's JSON to the same path with its index and returns the probe the device sends back.
 */
using System;

namespace BCSNet.Core
{
    public class BCSWrapper : IBCSWrapper
    {
        private IBCSConnection connection;
        public BCSWrapper(IBCSConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        public int[] GetCurrentTemperatures()
        {
            GetTemperatureCommand command = new GetTemperatureCommand();
            return command.Execute(this.connection);
        }

        public TemperatureProbe GetTemperatureProbe(int probeIndex)
        {
            GetTemperatureProbeCommand command = new GetTemperatureProbeCommand();
            return command.Execute(this.connection, new BCSCommandParam { Index = probeIndex });
        }

        public TemperatureProbe SetTemperatureProbe(int probeIndex, TemperatureProbe probe)
        {
            SetTemperatureProbeCommand command = new SetTemperatureProbeCommand();
            // A null probe throws NullReferenceException here, before any request is sent.
            return command.Execute(this.connection, new BCSCommandParam { Index = probeIndex, Value = probe.ToJObject() });
        }
    }
}
