/*
 * Pairs a sensor name with its SensorChannelType; NewChannelOptions uses it to describe sensors,
 * and SensorDefaults builds on it.
 */
namespace Belmeto.SymProCommon.Cloud
{
    public class SensorDefinition
    {
        string sensorName;
        public string SensorName
        {
            get { return this.sensorName; }
            set { this.sensorName = value; }
        }

        SensorChannelType sensorType;
        public SensorChannelType SensorType
        {
            get { return this.sensorType; }
            set { this.sensorType = value; }
        }
    }
}
