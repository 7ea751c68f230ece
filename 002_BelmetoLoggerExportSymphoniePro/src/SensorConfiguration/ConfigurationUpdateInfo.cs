/*
 * Pairs a device id with configuration file text and a file name.
 */
namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
	public class ConfigurationUpdateInfo
	{
		public int DeviceId { get; set; }

		public string ConfigurationFileContextText { get; set; }

		public string FileName { get; set; }
	}
}
