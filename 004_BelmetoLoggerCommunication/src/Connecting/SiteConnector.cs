using System;
using System.Text;
using System.Threading.Tasks;
using Belmeto.Common;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.Connecting
{
	/// <summary>
	/// Represents a logger connection and can be added to a <see cref="SiteConnectorCollection"/>
	/// </summary>
	public class SiteConnector : BaseDomainType, ISiteConnector
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="name">Name of the generic connector, used when connected other generic calls will be accepted for the connection</param>
		public SiteConnector(string name)
		{
			// Starts as Unknown and NotConnected with empty equipment info, so ToString works
			// before a connection exists.
			this.name = name;
			Status = ConnectionStatus.Unknown;
			Protocol = ConnectionProtocol.NotConnected;
			EquipmentInfo = new ConnectedEquipmentInfo();
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// Name of connector
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// Handle used for non usb devices such as serial, ethernet, raw usb bytes
		/// </summary>
		public uint DeviceHandle
		{
			get
			{
				return deviceOpenHandle;
			}
			set
			{
				deviceOpenHandle = value;
			}
		}
		#endregion

		#region Public Events

		public event EventHandler<ConnectionStatus> ConnectionStatusChanged;
		public event EventHandler<CommandSentEventArgs> DeviceCommandSent;

		#endregion

		#region Public Methods
		/// <summary>
		/// <see cref="ISiteConnector.OpenConnection"/>
		/// </summary>
		public void OpenConnection()
		{
			// Every connection call here throws NotImplementedException; this type only carries
			// state and the two events.
			throw new NotImplementedException();
		}

        /// <summary>
        /// <see cref="ISiteConnector.OpenConnection"/>
        /// </summary>
        public Task OpenConnectionAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
		/// <see cref="ISiteConnector.CloseConnection"/>
		/// </summary>
		public void CloseConnection()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// <see cref="ISiteConnector.Disconnect"/>
		/// </summary>
		public void Disconnect()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// <see cref="ISiteConnector.SendCommand"/>
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public byte[] SendCommand(byte[] bytes)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region SiteConnector Object Properties

		/// <summary>
		/// <see cref="ISiteConnector.ConnectionId"/>
		/// </summary>
		public uint ConnectionId
		{
			get { return connectionId; }
			set { connectionId = value; }
		}

		/// <summary>
		/// <see cref="ISiteConnector.Protocol"/>
		/// </summary>
		public ConnectionProtocol Protocol
		{
			get { return connectionProtocol; }
			set { connectionProtocol = value; }
		}

		/// <summary>
		/// <see cref="ISiteConnector.Status"/>
		/// </summary>
		public ConnectionStatus Status
		{
			get { return connectionStatus; }
			set { connectionStatus = value; }
		}

		/// <summary>
		/// <see cref="ISiteConnector.InUseBy"/>
		/// </summary>
		public string InUseBy
		{
			get { return connectedBy; }
			set { connectedBy = value; }
		}

		/// <summary>
		/// <see cref="ISiteConnector.EquipmentInfo"/>
		/// </summary>
		public ConnectedEquipmentInfo EquipmentInfo
		{
			get { return equipment; }
			set { equipment = value; }
		}

		/// <summary>
		/// <see cref="ISiteConnector.EquipmentInfoExtended"/>
		/// </summary>
		public ExtendedEquipmentInfo EquipmentInfoExtended
		{
			get { return equipmentInfoExtended; }
			set { equipmentInfoExtended = value; }
		}
		#endregion

		/// <summary>
		/// Serialization output
		/// </summary>
		/// <returns>ToString info</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Only the first label goes through ToSpacedIntercap; the others are given already
			// spaced.
			sb.AppendLine( string.Format( "\t{0}:\t{1}", "Device Handle".ToSpacedIntercap(), DeviceHandle ) );
			sb.AppendLine( string.Format( "\t{0}:\t{1}", "Connection Id", ConnectionId ) );
			sb.AppendLine( string.Format( "\t{0}:\t{1}", "Status", Status ) );
			sb.AppendLine( string.Format( "\t{0}:\t{1}", "Protocol", Protocol ) );
			if ( Protocol.Equals( ConnectionProtocol.GenericConnectionCollection ) )
				sb.AppendLine( "\tInUseBy: " + InUseBy );
			// Relies on EquipmentInfo not being null; the public setter lets it be cleared, and
			// then this throws.
			sb.AppendLine( EquipmentInfo.ToString() );
			return sb.ToString();
		}

		#region Private Members
		private readonly string name;

		//Open handle from underlying dll
		private uint deviceOpenHandle;

		//From local collection id
		private	uint connectionId;
		private ConnectionProtocol connectionProtocol;
		private ConnectionStatus connectionStatus;
		//When connected by collection, this holds the external name that connected to it. This will keep the ugly GUID from being exposed to external callers.
		private string connectedBy;

		private ConnectedEquipmentInfo equipment;
		private ExtendedEquipmentInfo equipmentInfoExtended;

		#endregion
	}
}
