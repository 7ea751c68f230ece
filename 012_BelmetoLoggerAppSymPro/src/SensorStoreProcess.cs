using Belmeto.LoggerApp.SymPro.Data;

namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// Where a channel gets the list of sensors it may be set to.
    /// </summary>
    internal interface ISensorStoreProcess
    {
        SensorList GetSensors(int channel, bool isExtendedAnalogSupported);
    }

    /// <summary>
    /// Base of the sensor list factories.
    /// </summary>
    internal abstract class SensorListProvider
    {
    }

    /// <summary>
    /// Hands each request on to a SensorListFactory, so each call makes a new list.
    /// </summary>
    internal sealed class SensorStoreProcess : ISensorStoreProcess
    {
        private readonly SensorListFactory factory = new SensorListFactory();

        public SensorList GetSensors(int channel, bool isExtendedAnalogSupported)
        {
            return this.factory.CreateSensorList(channel, isExtendedAnalogSupported);
        }
    }

    /// <summary>
    /// Key of ChannelKeyValuePairList.
    /// </summary>
    internal struct ChannelKey
    {
    }
}
