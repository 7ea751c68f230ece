/*
 * Sensor configuration that adds a device name and numeric device id.
 */
namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
	public class AllSensorConfiguration : BaseSensorConfiguration
	{
		public string Device { get; set; }

		public ushort DeviceId { get; set; }
	}
}
