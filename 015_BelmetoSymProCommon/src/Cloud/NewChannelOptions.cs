/*
 * Describes sensor-to-channel assignments in two directions: Sensors gives, for each sensor
 * definition, the channel numbers it uses, and Channels gives, for each channel number, the
 * sensors on it. Both lists are plain settable properties that are null until assigned. Nothing in
 * the class keeps the two views consistent with each other.
 */
using System.Collections.Generic;

namespace Belmeto.SymProCommon.Cloud
{
    public class NewChannelOptions
    {
        List<SensorChannels> sensors;
        public List<SensorChannels> Sensors
        {
            get { return this.sensors; }
            set { this.sensors = value; }
        }

        public class SensorChannels
        {
            SensorDefinition sensor;
            public SensorDefinition Sensor
            {
                get { return this.sensor; }
                set { this.sensor = value; }
            }

            List<int> channels;
            /// <summary>
            /// The public name is ChannelNumbers, even though the backing field is called channels.
            /// </summary>
            public List<int> ChannelNumbers
            {
                get { return this.channels; }
                set { this.channels = value; }
            }
        }

        List<ChannelSensors> channels;
        public List<ChannelSensors> Channels
        {
            get { return this.channels; }
            set { this.channels = value; }
        }

        public class ChannelSensors
        {
            int channelNumber;
            public int ChannelNumber
            {
                get { return this.channelNumber; }
                set { this.channelNumber = value; }
            }

            List<SensorDefinition> sensors;
            public List<SensorDefinition> Sensors
            {
                get { return this.sensors; }
                set { this.sensors = value; }
            }
        }
    }
}
