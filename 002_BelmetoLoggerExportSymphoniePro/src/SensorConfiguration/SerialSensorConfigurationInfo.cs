/*
 * An entry in the update server's index. RevisionNumber parses the revision text and throws unless
 * it is an integer, such as "4".
 */
using Newtonsoft.Json;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    public class SerialSensorConfigurationInfo
    {
        public string Device { get; set; }
        public int DeviceId { get; set; }
        public string Revision { get; set; }
        [JsonIgnore]
        public int RevisionNumber => int.Parse(Revision);
    }
}
