/*
 * Adapts a tunnel client to the site connector contract for one logger, identified by its device
 * name. The constructor subscribes to three tunnel events and turns each into a connection status
 * for this logger. Opening asks the tunnel for use of that name asynchronously, and closing or
 * disconnecting releases it. Status changes reach callers through ConnectionStatusChanged, which
 * fires only when the stored value actually differs.
 */
namespace Belmeto.Logger.Communication.SymphoniePro.Connecting;

using System;
using System.Text;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.Connecting;
using static Belmeto.SymProCommon.Enums;
using Belmeto.Tunnel.Client;
using ConnectionStatus = Belmeto.Logger.Communication.ConnectionStatus;

public class TunnelSiteConnector : ISiteConnector
{
    private readonly ITunnelClient tunnelClient;

    private string name;
    private uint connectionId;
    private uint deviceHandle;
    private ConnectionStatus connectionStatus;
    private string inUseBy;
    private ConnectedEquipmentInfo equipmentInfo;
    private ExtendedEquipmentInfo equipmentInfoExtended;
    private ConnectionProtocol protocol;

    public TunnelSiteConnector(string name, ITunnelClient tunnelClient)
    {
        this.Name = name;
        this.Protocol = ConnectionProtocol.Tunnel;
        this.tunnelClient = tunnelClient;

        // Each handler ignores events whose logger DeviceName is not ordinally equal to Name, so a
        // shared tunnel client can feed many connectors. If Name is null, no event ever matches
        // and the status stays at its default.
        this.tunnelClient.LoggerConnectionAvailable += (e, args) =>
        {
            if (!args.Logger.DeviceName.Equals(this.Name))
            {
                return;
            }
            this.Status = ConnectionStatus.Available;
        }; 
        // The Active event sets InUse, while the tunnel's InUse event sets InUseByOther below, so
        // the two enum names do not line up one to one.
        this.tunnelClient.LoggerConnectionActive += (e, args) =>
        {
            if (!args.Logger.DeviceName.Equals(this.Name))
            {
                return;
            }
            this.Status = ConnectionStatus.InUse;
        };
        this.tunnelClient.LoggerConnectionInUse += (e, args) =>
        {
            if (!args.Logger.DeviceName.Equals(this.Name))
            {
                return;
            }
            this.Status = ConnectionStatus.InUseByOther;
        };
    }

    /// <summary>
    /// Awaiting the request does not change Status here; the status moves only when the tunnel
    /// later raises one of the events subscribed above.
    /// </summary>
    public async Task OpenConnectionAsync()
    {
        await this.tunnelClient.RequestUseAsync(this.Name);
    }

    public void OpenConnection()
    {
        throw new NotImplementedException(LocStr.LoginTimeout.UITextLocalize());
    }

    /// <summary>
    /// CloseConnection and Disconnect both release use by name, so either one has the same effect
    /// on the tunnel.
    /// </summary>
    public void CloseConnection()
    {
        this.tunnelClient.ReleaseUse(this.Name);

    }

    public void Disconnect()
    {
        this.tunnelClient.ReleaseUse(this.Name);

    }

    public byte[] SendCommand(byte[] bytes)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The text covers Name, ids, status, protocol and basic equipment info, with LocStr labels;
    /// InUseBy and the extended equipment info are left out.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($@"Name={this.Name},");
        sb.Append(string.Format("{0}={1}",LocStr.ConnectionId,this.ConnectionId));
        sb.Append(string.Format("{0}={1}", LocStr.DeviceHandleSc, this.DeviceHandle));
        sb.Append(string.Format("{0}={1}", LocStr.Status, this.Status));
        sb.Append(string.Format("{0}={1}", LocStr.Protocol, this.Protocol));
        sb.Append(string.Format("{0}={1}", LocStr.Equipment, this.EquipmentInfo));
        return sb.ToString();
    }

    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    public uint ConnectionId
    {
        get { return this.connectionId; }
        set { this.connectionId = value; }
    }

    public uint DeviceHandle
    {
        get { return this.deviceHandle; }
        set { this.deviceHandle = value; }
    }

    public ConnectionStatus Status
    {
        get { return this.connectionStatus; }
        // The equality guard suppresses repeat notifications; for example, two Available events in
        // a row raise ConnectionStatusChanged once.
        set
        {
            if (this.connectionStatus == value)
            {
                return;
            }
            this.connectionStatus = value;
            this.ConnectionStatusChanged?.Invoke(this, value);
        }
    }

    public string InUseBy
    {
        get { return this.inUseBy; }
        set { this.inUseBy = value; }
    }

    public ConnectedEquipmentInfo EquipmentInfo
    {
        get { return this.equipmentInfo; }
        set { this.equipmentInfo = value; }
    }

    public ExtendedEquipmentInfo EquipmentInfoExtended
    {
        get { return this.equipmentInfoExtended; }
        set { this.equipmentInfoExtended = value; }
    }

    public ConnectionProtocol Protocol
    {
        get { return this.protocol; }
        set { this.protocol = value; }
    }

    public event EventHandler<ConnectionStatus> ConnectionStatusChanged;
    public event EventHandler<CommandSentEventArgs> DeviceCommandSent;
}
