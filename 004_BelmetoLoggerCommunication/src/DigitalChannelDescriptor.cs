/*
 * Wraps the sensor descriptor of a digital channel, created non-null by the constructor.
 */
using System;

namespace Belmeto.Logger.Communication
{
	[Serializable]
	public class DigitalChannelDescriptor
	{
		public DigitalChannelDescriptor()
		{
			Sensor = new SensorDescriptor();
		}

		public SensorDescriptor Sensor { get; set; }
	}
}
