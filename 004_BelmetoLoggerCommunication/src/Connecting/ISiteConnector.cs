/*
 * Contract for one connection to a logger device: it carries identifiers, a settable status and
 * equipment details, opens the link either blocking or as a Task, closes or disconnects it, and
 * sends raw command bytes, getting the reply back as bytes.
 */
using System.Threading.Tasks;
using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.Connecting
{
    public interface ISiteConnector
    {
        event EventHandler<ConnectionStatus> ConnectionStatusChanged;
        event EventHandler<CommandSentEventArgs> DeviceCommandSent;

        string                   Name               { get; }
        uint                     ConnectionId       { get; }
        uint                     DeviceHandle       { get; }
        /// <summary>
        /// Status can be written as well as read, and ConnectionStatusChanged is the declared way
        /// to observe its changes.
        /// </summary>
        ConnectionStatus         Status             { get; set; }
        string                   InUseBy            { get; set; }
        ConnectedEquipmentInfo   EquipmentInfo      { get; set; }
        ExtendedEquipmentInfo    EquipmentInfoExtended { get; set; }

        ConnectionProtocol Protocol { get; }
        void               OpenConnection();
        Task               OpenConnectionAsync();
        void               CloseConnection();
        void               Disconnect();
        byte[]             SendCommand(byte[] bytes);
        string             ToString();
    }
}
