/*
 * Device operations by probe index: read all current readings, read one probe, or write one probe.
 */
namespace BCSNet.Core
{
    public interface IBCSWrapper
    {
        int[] GetCurrentTemperatures();

        TemperatureProbe GetTemperatureProbe(int probeIndex);

        TemperatureProbe SetTemperatureProbe(int probeIndex, TemperatureProbe probe);
    }
}
