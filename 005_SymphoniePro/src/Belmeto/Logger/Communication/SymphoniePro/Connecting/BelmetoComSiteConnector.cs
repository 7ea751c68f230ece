/*
 * Serialises four kinds of call to one named device through a bridge object: open, close,
 * disconnect and raw message. All four share one lock. Each call times itself with a microsecond
 * stopwatch started before the lock, raises DeviceCommandSent with those timings and the bridge's
 * error number, and then throws SymComException if the error number is nonzero. OpenConnection
 * must succeed first, because it stores the handle that CloseConnection, Disconnect and
 * SendCommand pass to the bridge. Disconnect raises ConnectionStatusChanged with Closed, and the
 * connector's own handler copies that value into Status.
 */
using Belmeto.Logger.Communication.Connecting;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    [DebuggerDisplay("{Name}: {Status}")]
    public class BelmetoComSiteConnector : ISiteConnector
    {
        /// <summary>
        /// Makes the actual device calls; the public constructor supplies a DefaultSymComBridge,
        /// while the internal one accepts any other implementation.
        /// </summary>
        private readonly ISymComBridge m_symComBridge;
        /// <summary>
        /// Shared by every bridge call, so only one call per connector reaches the bridge at a time
        /// and the others wait.
        /// </summary>
        private readonly object m_lockSynchronization = new object();
        
        private readonly string m_name;
        /// <summary>
        /// Changed only through SetConnectionId; nothing in this class assigns it otherwise.
        /// </summary>
        private uint m_lastConnId;
        /// <summary>
        /// Zero until OpenConnection succeeds, and nothing in this class resets it on close or
        /// disconnect.
        /// </summary>
        private uint m_lastConnDevId;
      
        private ConnectionStatus m_status;
        private string m_inUseBy;
        private ConnectedEquipmentInfo m_loggerInfo;
        private ExtendedEquipmentInfo m_equipmentInfoExtended;
        private ConnectionProtocol m_protocol;

        public BelmetoComSiteConnector(string name) : this(name, new DefaultSymComBridge())
        { }

        internal BelmetoComSiteConnector(string name, ISymComBridge symComBridge)
        {
            m_symComBridge = symComBridge;
            m_name = name;            
            Status = ConnectionStatus.Unknown;
            SetProtocol(ConnectionProtocol.Unknown);
            EquipmentInfo = new ConnectedEquipmentInfo();
            EquipmentInfoExtended = new ExtendedEquipmentInfo();
            // Subscribed here before any outside handler can be added, so delegate invocation
            // order runs this handler first and Status is already updated when later subscribers
            // run.
            ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatus status)
        {
            Status = status;
        }

        public void OpenConnection()
        {
            var sw = new MicroStopwatch();
            sw.Start();
            lock (m_lockSynchronization)
            {
                uint errNumber;
                uint deviceHandle = 0;
                // Read right after entering the lock, so it measures only the wait. If the wait is
                // 300 µs and the bridge call takes 1200 µs, this is about 300 and the later
                // reading is about 1500.
                var blockedSince = sw.ElapsedMicroseconds;
                errNumber = m_symComBridge.Open(Name, ref deviceHandle);
                // Raised before the error check, so subscribers also see failed opens with their
                // error number.
                RaiseDeviceCommandSent("LF_OpenGPPIDevice", blockedSince, sw.ElapsedMicroseconds ,false ,errNumber);

                if (errNumber != 0)
                    throw new SymComException("LF_OpenGPPIDevice", deviceHandle, errNumber);

                // Reached only when errNumber is 0; a failed open leaves the previous handle in
                // place.
                SetDeviceId(deviceHandle);
            }
        }

        public Task OpenConnectionAsync()
        {
            // The asynchronous variant always throws; callers must use OpenConnection.
            throw new NotImplementedException(nameof(OpenConnectionAsync));
        }

        public void CloseConnection()
        {
            var sw = new MicroStopwatch();
            sw.Start();
            lock (m_lockSynchronization)
            {
                uint errNumber;
                
                var blockedSince = sw.ElapsedMicroseconds;
                errNumber = m_symComBridge.Close(DeviceHandle);
                RaiseDeviceCommandSent("LF_CloseDevice", blockedSince, sw.ElapsedMicroseconds, false, errNumber);

                if (errNumber != 0)
                    throw new SymComException("LF_CloseDevice", DeviceHandle, errNumber);
            }
        }

        public void Disconnect()
        {
            var sw = new MicroStopwatch();
            sw.Start();
            lock (m_lockSynchronization)
            {
                uint errNumber;
                var blockedSince = sw.ElapsedMicroseconds;
                // Uses whatever handle the last successful open stored, which is 0 if none has
                // succeeded.
                errNumber = m_symComBridge.Disconnect(DeviceHandle);      
                RaiseDeviceCommandSent("USB_Disconnect", blockedSince, sw.ElapsedMicroseconds, false, errNumber);

                if (errNumber != 0)
                    throw new SymComException("USB_Disconnect", DeviceHandle, errNumber);
            }

            // Raised outside the lock, and only when the bridge reported success, because a
            // nonzero error throws before this line.
            ConnectionStatusChanged?.Invoke(this, ConnectionStatus.Closed);
        }

        public byte[] SendCommand(byte[] bytes)
        {
            var sw = new MicroStopwatch();
            sw.Start();
            lock (m_lockSynchronization)
            {
                uint errNumber;
                var blockedSince = sw.ElapsedMicroseconds;
                // Sends the caller's array as given, with 0x00 as the third argument.
                errNumber = m_symComBridge.ExecuteRawMsg(DeviceHandle, bytes, 0x00);
                // The command name comes from parsing the outgoing bytes, and the ushort overload
                // turns it into a string. This is the only path that reports executeRawMsgCalled
                // as true.
                RaiseDeviceCommandSent(GPPIFlit.FromBytes(bytes).Command, blockedSince, sw.ElapsedMicroseconds, true, errNumber);

                if (errNumber != 0)
                    throw new SymComException("LF_ExecuteRawMsg", DeviceHandle, errNumber);

                // Returns the same array reference that was passed in, not a new buffer.
                return bytes;
            }
        }

        public string Name => m_name;

        public uint ConnectionId => m_lastConnId;

        internal void SetConnectionId(uint id)
        {
            m_lastConnId = id;
        }

        public uint DeviceHandle => m_lastConnDevId;

        private void SetDeviceId(uint id)
        {
            m_lastConnDevId = id;
        }

        public ConnectionStatus Status
        {
            get => m_status;
            set => m_status = value;
        }

        public string InUseBy
        {
            get => m_inUseBy;
            set => m_inUseBy = value;
        }

        public ConnectedEquipmentInfo EquipmentInfo
        {
            get => m_loggerInfo;
            set => m_loggerInfo = value;
        }

        public ExtendedEquipmentInfo EquipmentInfoExtended
        {
            get => m_equipmentInfoExtended;
            set => m_equipmentInfoExtended = value;
        }

        public ConnectionProtocol Protocol => m_protocol;

        internal void SetProtocol(ConnectionProtocol protocol)
        {
            m_protocol = protocol;
        }

        public event EventHandler<ConnectionStatus> ConnectionStatusChanged;

        public event EventHandler<CommandSentEventArgs> DeviceCommandSent;

        /// <summary>
        /// Used by open, close and disconnect, which report fixed call names instead of a parsed
        /// command.
        /// </summary>
        protected virtual void RaiseDeviceCommandSent (string command, long timeBlockedByLock, long timeToExecuteCommand, bool executeRawMsgCalled, uint errorNumber)
        {
            DeviceCommandSent?.Invoke(this, new CommandSentEventArgs(Name, command, timeBlockedByLock, timeToExecuteCommand, executeRawMsgCalled, errorNumber));
        }

        protected virtual void RaiseDeviceCommandSent(ushort command, long timeBlockedByLock, long timeToExecuteCommand, bool executeRawMsgCalled, uint errorNumber)
        {
            // Looks up the numeric command in the "GPPISendCommandID" string table and reports its
            // Code.
            string commandString = StringsManager.GetInstance().CID("GPPISendCommandID", command).Code;            
            DeviceCommandSent?.Invoke(this, new CommandSentEventArgs(Name, commandString, timeBlockedByLock, timeToExecuteCommand, executeRawMsgCalled, errorNumber));
        }

        /// <summary>
        /// InUseBy and EquipmentInfoExtended are left out of this text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append($"{nameof(BelmetoComSiteConnector)} [ Name={Name}");
            sb.Append(string.Format(" last {0} = {1};", nameof(ConnectionId), ConnectionId));
            sb.Append(string.Format(" last {0} = {1};", nameof(DeviceHandle), DeviceHandle));
            sb.Append(string.Format(" {0} = {1};", nameof(Status), Status));
            sb.Append(string.Format(" {0} = {1};", nameof(Protocol), Protocol));
            sb.Append(string.Format(" {0} = {1} ]", nameof(EquipmentInfo), EquipmentInfo));

            return sb.ToString();
        }
    }
}
