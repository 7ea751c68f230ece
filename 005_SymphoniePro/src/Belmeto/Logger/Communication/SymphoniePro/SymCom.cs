/*
 * Drives a logger connection through a native library, one instance per device connection. The
 * constructor opens the connection at once. If the open fails with an invalid-USB-handle error, it
 * waits 500 ms and tries once more. Every later operation follows the same order: it starts a log
 * entry in the shared static list, takes the instance lock, records timing, usually raises the
 * static CommandSent event, calls the native function with the stored handle, and finishes the log
 * entry. Most of these operations then throw SymComException when the status is nonzero. Equipment
 * information fetched from the device is cached in properties that GetEquipInfo refreshes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.PortalStrings;
using static Belmeto.Logger.Communication.SymphoniePro.SymCom;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// ReSharper disable InconsistentNaming
    public class SymCom : ISymCom
    {
        #region Variables

        /// <summary>
        /// Handed to every log entry this instance creates; a null path is replaced by an empty
        /// string.
        /// </summary>
        private string _logFilePath;
        /// <summary>
        /// Stays 0 until Connect gets a zero status from the native open; every later native call
        /// uses this value.
        /// </summary>
        private uint _handle;
        private string _deviceName;

        #endregion

        #region DLL Imports

        /// <summary>
        /// Each native function returns a status that this class treats as success only when it is
        /// 0; CharSet.Unicode marshals string arguments as UTF-16.
        /// </summary>
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Open(string protocol, ref uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_ExecuteRawMsg(uint handle, byte[] bytes, uint timeoutInMs);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Close(uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Disconnect(uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_GetEquipInfo(uint handle, ref EquipmentInfoPayload.DeviceInfoData info);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_GetConnectionStats(uint handle, ref global::RecordContainer.RecordData connectionStatistics);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_SetUserMessage(uint handle, byte userMessageType, byte userMessageSubType, string message);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_ClearEquipInfoCache(uint handle);

        #endregion ~DLL Imports

        #region Object Construct

        /// <summary>
        /// Per-instance lock, so native calls are serialised within one SymCom, but two instances
        /// are not serialised against each other.
        /// </summary>
        private object _syncLock = new object();
        private ConnectedEquipmentInfo _equipmentInfo;
        private ExtendedEquipmentInfo _equipmentInfoExtended;
        private ConnectedEquipmentInfo _extendedEquipmentInfo;

        public SymCom(string device)
            : this(device, string.Empty)
        {
        }


        /// <summary>
        /// Handle is set to 0 and the device name is stored before Connect, so both are valid even
        /// when the constructor throws.
        /// </summary>
        public SymCom(string device, string logFilePath)
        {
            _logFilePath = logFilePath;
            Handle = 0;
            SetDevice(device);
            try
            {
                Connect(device);
            }
            catch (SymComException ex)
            {
                // Only ConnectionUSBInvalidHandle gets the single retry after 500 ms, and a
                // failure on that retry propagates; any other error is rethrown with its original
                // stack.
                if (ex.Error.Equals((uint)Error.ConnectionUSBInvalidHandle))
                {
                    Thread.Sleep(500);
                    Connect(device);
                }
                else throw;
            }
        }

        #endregion ~Object Construct

        #region Properties

        /// <summary>
        /// Static and shared by every SymCom instance; each operation appends one entry, and this
        /// class never removes any.
        /// </summary>
        public static List<CommandExecuteLog> CommandExecuteLogs = new List<CommandExecuteLog>();

        public uint Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }

        public string DeviceName
        {
            get { return _deviceName; }
        }

        private void SetDevice(string value)
        {
            _deviceName = value;
        }

        #endregion ~Properties

        #region Events

        public delegate void DelegateCommandSent(string command, uint handle);

        /// <summary>
        /// Static, so handlers receive events from every instance and must use the handle argument
        /// to tell them apart; it is raised while the instance lock is held, just before the native
        /// call.
        /// </summary>
        public static event DelegateCommandSent CommandSent;

        protected static void RaiseCommandSent(string command, uint handle)
        {
            CommandSent?.Invoke(command, handle);
        }

        #endregion ~Events

        #region Publics

        /// <summary>
        /// The native open writes the new handle through the ref argument; Handle is assigned only
        /// after a zero status, and on failure the exception carries whatever value the native call
        /// left in the local variable.
        /// </summary>
        private void Connect(string device)
        {
            uint handle;
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192432630));
            lock (_syncLock)
            {
                handle = 0;
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                // Raised with handle 0 because no connection exists yet at this point.
                RaiseCommandSent(ResourceStrings.GetString(192432637), handle);
                uint status = nrgcom_Open(device, ref handle);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192432637), handle, status);
                Handle = handle;
            }
        }

        /// <summary>
        /// The log entry is named from the command number decoded out of the frame, and this is the
        /// only operation that passes the real native status to the log and does not raise
        /// CommandSent. It returns the same array object it was given rather than a new buffer, and
        /// the native call gets a 1000 ms timeout.
        /// </summary>
        public byte[] SendCommand(byte[] flit)
        {
            CommandExecuteLog log = StartLog((int)GPPIFlit.FromBytes(flit).Command);
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                uint status = nrgcom_ExecuteRawMsg(Handle, flit, 1000);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, status);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192432416), Handle, status);

                return flit;
            }
        }

        /// <summary>
        /// Neither Close nor Disconnect resets Handle, so after either call Handle still holds the
        /// old value.
        /// </summary>
        public void Close()
        {
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192432472));
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192432484), Handle);
                uint status = nrgcom_Close(Handle);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192432484), Handle, status);
            }
        }

        public void Disconnect()
        {
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192432507));
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192432392), Handle);
                uint status = nrgcom_Disconnect(Handle);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192432392), Handle, status);
            }
        }

        /// <summary>
        /// The native call fills the struct while the lock is held. Mapping it into
        /// ConnectedEquipmentInfo happens after the lock is released. Each successful call replaces
        /// the cached EquipInfo.
        /// </summary>
        public ConnectedEquipmentInfo GetEquipInfo()
        {
            EquipmentInfoPayload.DeviceInfoData info = new EquipmentInfoPayload.DeviceInfoData();
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192499573));

            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192499464), Handle);
                uint status = nrgcom_GetEquipInfo(Handle, ref info);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192499464), Handle, status);
            }

            var equipmentInfo = new EquipmentInfoPayload();
            equipmentInfo.WriteValue(info);

            EquipmentInfoPayload equipInfo = equipmentInfo;
            var creator = new ConnectedEquipmentInfoMapper();
            SetEquipInfo(creator.ToConnectedEquipmentInfo(equipInfo));

            // Resolves to the ExtendedEquipmentInfo overload, so every call resets
            // EquipInfoExtended to a new default object.
            SetExtendedEquipmentInfo(new ExtendedEquipmentInfo());

            return EquipInfo;
        }

        /// <summary>
        /// Null until GetEquipInfo has succeeded at least once on this instance.
        /// </summary>
        public ConnectedEquipmentInfo EquipInfo
        {
            get { return _equipmentInfo; }
        }

        private void SetEquipInfo(ConnectedEquipmentInfo value)
        {
            _equipmentInfo = value;
        }

        public ExtendedEquipmentInfo EquipInfoExtended
        {
            get { return _equipmentInfoExtended; }
        }
        
        private void SetExtendedEquipmentInfo(ExtendedEquipmentInfo value)
        {
            _equipmentInfoExtended = value;
        }
       
        public ConnectedEquipmentInfo ExtendedEquipmentInfo
        {
            get { return _extendedEquipmentInfo; }
        }
        
        private void SetExtendedEquipmentInfo(ConnectedEquipmentInfo value)
        {
            _extendedEquipmentInfo = value;
        }

        /// <summary>
        /// The raw record is filled under the lock and converted to ConnectionStatistics after it
        /// is released; a fresh mapper is created for each call.
        /// </summary>
        public ConnectionStatistics GetConnectionStats()
        {
            RecordContainer.RecordData stats = new RecordContainer.RecordData();
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192499494));
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192499519), Handle);
                uint status = nrgcom_GetConnectionStats(Handle, ref stats);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192499519), Handle, status);
            }

            var statsManager = new ConnectionStatisticsMapper();
            return statsManager.ToConnectionStatistics(stats);
        }

        public void SetUserMessage(UserMessageType type, string message)
        {
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192499423));
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192499440), Handle);
                // The message type is narrowed to a byte and the subtype is always 0.
                uint status = nrgcom_SetUserMessage(Handle, (byte)type, 0, message);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
            }
        }

        public void ClearEquipInfoCache()
        {
            CommandExecuteLog log = StartLog(ResourceStrings.GetString(192499340));
            lock (_syncLock)
            {
                CommandExecuteLogEnd(LogPhase.BeforeCallDLL, log, 0);
                RaiseCommandSent(ResourceStrings.GetString(192499370), Handle);
                uint status = nrgcom_ClearEquipInfoCache(Handle);
                CommandExecuteLogEnd(LogPhase.AfterCallDLL, log, 0);
                if (status != 0)
                    throw new SymComException(ResourceStrings.GetString(192499370), Handle, status);
            }
        }
        #endregion ~Publics

        #region Otherworldly

        private enum LogPhase
        {
            BeforeCallDLL = 0,
            AfterCallDLL = 1
        }

        /// <summary>
        /// The entry is registered in the shared static list before the native call starts, so it
        /// is present even if that call throws.
        /// </summary>
        private CommandExecuteLog StartLog(string command)
        {
            var log = new CommandExecuteLog(0, command, false, string.Empty, _logFilePath ?? string.Empty);
            CommandExecuteLogs.Add(log);
            return log;
        }

        /// <summary>
        /// Used for raw frames, with the command number mapped to a code.
        /// </summary>
        private CommandExecuteLog StartLog(int command)
        {
            // The command number is turned into a display code through the StringsManager CID
            // lookup, and that Code becomes the entry's command text.
            var log = new CommandExecuteLog(0, StringsManager.GetInstance().CID(ResourceStrings.GetString(192432447), command).Code, false, string.Empty, _logFilePath ?? string.Empty);
            CommandExecuteLogs.Add(log);
            return log;
        }

        /// <summary>
        /// Does nothing while CommandExecuteLog.LoggingEnabled is false. The before-call phase only
        /// captures elapsed time, and the after-call phase writes the entry with the given status.
        /// Callers other than SendCommand pass 0, so their log shows status 0 even when the call
        /// then throws.
        /// </summary>
        private void CommandExecuteLogEnd(LogPhase when, CommandExecuteLog log, uint status)
        {
            if (CommandExecuteLog.LoggingEnabled)
            {
                if (when == LogPhase.BeforeCallDLL)
                    log.CaptureElapsed();
                if (when == LogPhase.AfterCallDLL)
                    log.WriteLogEntry(null, status);
            }
        }

        #endregion ~Otherworldly
    }
}
