/*
 * Common fields of a sensor configuration: the path is kept out of JSON, and the configuration
 * type is serialized by enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
	public class BaseSensorConfiguration
	{
		[JsonIgnore]
		public string ConfigurationPath { get; set; }

		[JsonConverter(typeof(StringEnumConverter))]
		public ConfigurationType ConfigurationType { get; set; }

		public int Revision { get; set; }
	}
}
