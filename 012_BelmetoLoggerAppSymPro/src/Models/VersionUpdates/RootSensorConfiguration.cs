/*
 * Plain data holders: a root object carries a list of per-device entries, each with a device name,
 * id, revision, download string and release-notes URL. Public parameterless constructors and
 * read-write properties let the objects be filled property by property.
 */
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Models.VersionUpdates
{
    public class RootSensorConfiguration
    {
        /// <summary>
        /// Not initialised, so the list is null until assigned and callers must check before
        /// enumerating.
        /// </summary>
        private List<SensorConfigurationInfo> sensorConfigurationInfo;

        public RootSensorConfiguration()
        {
        }

        public List<SensorConfigurationInfo> SensorConfigurationInfo
        {
            get
            {
                return this.sensorConfigurationInfo;
            }
            set
            {
                // Stores the caller's list reference itself; later changes to that list show
                // through this property.
                this.sensorConfigurationInfo = value;
            }
        }
    }
    /// <summary>
    /// Unassigned fields keep their defaults: 0 for DeviceId and Revision, null for the strings.
    /// </summary>
    public class SensorConfigurationInfo
    {
        public SensorConfigurationInfo()
        {
        }

        private string device;

        public string Device
        {
            get
            {
                return this.device;
            }
            set
            {
                this.device = value;
            }
        }

        private int deviceId;

        public int DeviceId
        {
            get
            {
                return this.deviceId;
            }
            set
            {
                this.deviceId = value;
            }
        }

        private int revision;

        public int Revision
        {
            get
            {
                return this.revision;
            }
            set
            {
                this.revision = value;
            }
        }

        private string download;

        public string Download
        {
            get
            {
                return this.download;
            }
            set
            {
                this.download = value;
            }
        }

        private string releaseNotesUrl;

        public string ReleaseNotesUrl
        {
            get
            {
                return this.releaseNotesUrl;
            }
            set
            {
                this.releaseNotesUrl = value;
            }
        }
    }
}
