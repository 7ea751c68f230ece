using System.Text;

using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Holds the information of a connection to a site for a connection descriptor
    /// </summary>
    public class SiteInfo : BaseDomainType
    {
        uint deviceHandle;
        uint connectionId;
        ConnectionProtocol connectionType;
        ConnectedEquipmentInfo equip;

        /// <summary>
        /// Leaves every field at its default: zero handles and id, and the protocol's zero value.
        /// </summary>
        public SiteInfo()
        { }

        public uint DeviceHandle
        {
            get { return deviceHandle; }
            set { deviceHandle = value; }
        }

        public uint ConnectionId
        {
            get { return connectionId; }
            set { connectionId = value; }
        }

        public ConnectionProtocol ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        public ConnectedEquipmentInfo Equip
        {
            get { return equip; }
            set { equip = value; }
        }

        /// <summary>
        /// Prints one line per field, each ending in the environment newline, and the equipment
        /// text last.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("DeviceHandle: " + DeviceHandle);
            sb.AppendLine("ConnectionId: " + ConnectionId);
            sb.AppendLine("ConnectionType: " + ConnectionType);
            // Equip is never set by the constructor, so it is null until assigned; an empty
            // line is printed in its place until then.
            sb.AppendLine(Equip == null ? string.Empty : Equip.ToString());

            return sb.ToString();
        }
    }
}
