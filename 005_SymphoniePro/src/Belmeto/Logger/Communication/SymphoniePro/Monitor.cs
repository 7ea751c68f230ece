using System;
using System.Collections.Generic;
using Belmeto.Logger.Communication.Connecting;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

// ReSharper disable CheckNamespace
namespace Belmeto.Logger.Communication.SymphoniePro
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// This class monitors the communication layer and all attached sites.
    /// Needs only be called once.
    /// </summary>
    public class Monitor : IMonitor
    {
        /// <summary>
        /// Delegate
        /// </summary>
        /// <param name="command">command</param>
        public delegate void DelegateCommandSent(string command);

        /// <summary>
        /// command event
        /// </summary>
        public static event DelegateCommandSent CommandSent;

        /// <summary>
        /// Returns the list of sites in a class ready to serializer.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public class SiteInfo
        {
            /// <summary>
            /// the SymCkass to control the connexion.
            /// </summary>
            public ISymCom SymCom;

            /// <summary>
            /// the info of the site connected.
            /// </summary>
            public global::Belmeto.Logger.Communication.Connecting.ISiteConnector Info;
        }

        #region Private

        /// <summary>
        /// Static and shared by every Monitor; each constructor call overwrites it, so the last
        /// constructed instance decides the log path used by the static methods.
        /// </summary>
        private static string _logFilePath;
        /// <summary>
        /// Holds the single instance handed out by GetInstance(string); it is created once and
        /// never replaced.
        /// </summary>
        private static Monitor _instance;

        /// <summary>
        /// Event called when we want to check if the Listener is active
        /// </summary>
        private EventHandler<ListenerCheckCompletedArgs> _ListenerCheckCompleted;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logFilePath">Path wheter the log file is stored</param>
        public Monitor(string logFilePath = "")
        {
            _logFilePath = logFilePath;
        }

        #endregion
        #region SingleTone

        private static Monitor GetInstance()
        {
            return _instance;
        }

        private static void SetInstance(Monitor instance)
        {
            _instance = instance;
        }

        /// <summary>
        /// Returns the instance of this object.
        /// </summary>
        /// <param name="logFilePath">log file path</param>
        /// <returns>Instance of this object</returns>
        public static Monitor GetInstance(string logFilePath)
        {
            // The path argument only matters on the first call; later calls return the existing
            // instance and ignore it.
            var result = GetInstance();
            if (result == null)
            {
                result = new Monitor(logFilePath);
                SetInstance(result);
            }

            return result;
        }
        #endregion

        #region Native imports
        /// <summary>
        /// Every native call returns 0 on success and a nonzero error code otherwise; the wrappers
        /// below turn nonzero codes into SymComException or false.
        /// </summary>
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_GetNextConnection(ref byte p_h, ref uint p_connectionId, bool restart);

        /// <summary>
        /// The name buffer is passed as a preallocated string that the native side fills in place;
        /// callers must size it before the call.
        /// </summary>
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_MakeDevName(uint p_h, uint p_connectionId, string p_name);

        /// <summary>
        /// Get the communication server version.
        /// </summary>
        /// <param name="p_version">Vesion</param>
        /// <returns></returns>
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_GetCommunicationVersion(string p_version);

        /// <summary>
        /// Says if the comm library listener is in ready state.
        /// </summary>
        /// <returns>0 : no error</returns>
        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_ListenerActive();

        #endregion
        #endregion

        #region Privates

        /// <summary>
        /// Plain holder for one enumerated connection, carried from ReadDeviceList into
        /// CreateSiteConnector.
        /// </summary>
        internal sealed class DeviceDescriptor
        {
            public uint ConnectionId;
            public string DeviceName;
            public ConnectionProtocol Protocol;
        }
        #endregion

        #region Event to listen if the listener is running. It will raise an event called "ListenerCheckCompleted"
        /// <summary>
        /// Event chat will be called when somekin of data arrive or some error happend.
        /// </summary>
        public event EventHandler<ListenerCheckCompletedArgs> ListenerCheckCompleted
        {
            add => this._ListenerCheckCompleted += value;
            remove => this._ListenerCheckCompleted -= value;
        }
        /// <summary>
        /// Start a task where we loop until a timeout exceeded or the listener is running Wheter the Etherent Instrument Comm. is working
        /// </summary>
        public virtual void StartListenerActiveCheck()
        {
            // Runs on a pool thread, so ListenerCheckCompleted is raised on that thread and not on
            // the caller's.
            Task.Run(() => this.WaitForListenerActive(TimeSpan.FromMilliseconds(500)));
        }

        /// <summary>
        /// Check whether the listener is active.
        /// </summary>
        internal void WaitForListenerActive(TimeSpan delay)
        {
            // The first probe happens with no delay, so an already active listener is reported at
            // once.
            bool result = IsListenerActive();
            // Counter starts at 1 for the first probe, so at most 20 probes are made with 19 waits
            // between them; with a 500 ms delay that is about 9.5 seconds.
            int counter = 1; //Wait for 10 secs 500ms in this case
            while (!result && counter < 20)
            {
                var task = Task.Delay(delay); // 500ms between request..Wait until the task is fiinisihed
                Task.WaitAll(task);
                result = IsListenerActive();
                counter++;
            }
            // Raised exactly once per check, with false only after every probe failed.
            this.RaiseListenerCheckCompleted(result);   // Throw the event
        }

        /// <summary>
        /// Event aceptor
        /// </summary>
        /// <param name="result"></param>
        internal void RaiseListenerCheckCompleted(bool result)
        {
            // raise if anyone is listening
            this._ListenerCheckCompleted?.Invoke(this, new ListenerCheckCompletedArgs() { Success = result });
        }
        #endregion //Event to listen if the listener is running. It will raise an event called "ListenerCheckCompleted

        #region Static

        /// <summary>
        /// Opens the device given the connection information.
        /// </summary>
        /// <param name="connectionId">connection id</param>
        /// <param name="connectionTransport">connection protocol</param>
        /// <returns></returns>
        public static SiteInfo OpenDevice(uint connectionId, ConnectionProtocol connectionTransport)
        {
            // Waits half a second before the first attempt, then retries once a second after a
            // failure; at most 6 attempts are made before the last exception is rethrown.
            SiteInfo result = null;
            var tryCount = 0;

            var iscompleted = false;
            Thread.Sleep(500);
            while (!iscompleted)
            {
                try
                {
                    string deviceName = GetInstance(_logFilePath).MakeDevName(connectionTransport,
                        connectionId);
                    
                    var sym = new SymCom(deviceName, _logFilePath);

                    result = new SiteInfo { SymCom = sym };
                    var connectionInfo = new DeviceDescriptor
                    {
                        ConnectionId = connectionId,
                        DeviceName = deviceName,
                        Protocol = connectionTransport
                    };
                    result.Info = CreateSiteConnector(result.SymCom, connectionInfo);
                    iscompleted = true;
                }
                catch (Exception ex)
                {
                    // The check runs before the increment, so tryCount 0 through 4 retry and the
                    // sixth failure rethrows.
                    if (tryCount >= 5)
                    {
                        // Rethrowing with "throw ex" resets the stack trace to this method.
                        throw ex;
                    }

                    Thread.Sleep(1000);
                    tryCount++;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the outgoing tcp connection given the ip or port.
        /// </summary>
        /// <param name="destination">connection Destination</param>
        public static void OpenOutgoingTCPConnection(string destination)
        {
            // ReSharper disable once ObjectCreationAsStatement
            // this is constractoe only call
            new SymCom(ResourceStrings.GetString(192497737) + TextConverter.NormalizeDestination(destination), _logFilePath);
            // The half-second pause after opening gives the connection time before the caller goes
            // on.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Returns the list of sites.
        /// </summary>
        /// <returns>list of sites on SiteInfoList</returns>
        internal static List<DeviceDescriptor> ReadDeviceList()
        {
            var result = new List<DeviceDescriptor>();

            uint deviceExists = 0;
            var connectionId = default(uint);

            // The native call writes the protocol code for each found connection into this byte.
            var p_h = new byte();
            // restart is true only on the first call, and is cleared after the first hit so later
            // calls continue the enumeration.
            var restart = true; // start the enumeration from the first connection

            // A nonzero return from nrgcom_GetNextConnection ends the loop; that code is how the
            // end of the list is signalled, so an empty list is returned when the first call
            // already fails.
            while (deviceExists == 0)
            {
                InvokeCommandSent(ResourceStrings.GetString(192432691));
                deviceExists = nrgcom_GetNextConnection(ref p_h, ref connectionId, restart);
                // Enum.Parse on the numeric text accepts any number, even one with no named
                // ConnectionProtocol member.
                var h = (ConnectionProtocol)Enum.Parse(typeof(ConnectionProtocol), p_h.ToString());

                if (deviceExists == 0) //A site was found
                {
                    restart = false;
                    var p_name = GetInstance(_logFilePath).MakeDevName(h, connectionId); 

                    if (deviceExists == 0)
                    {
                        result.Add(new DeviceDescriptor()
                        {
                            ConnectionId = connectionId,
                            DeviceName = p_name,
                            Protocol = h
                        });
                    }
                }
            }

            return result;
        }

        #region GPPI Decoding

        /// <summary>
        /// Get list of SiteInfo
        /// </summary>
        /// <returns>List of sites</returns>
        public static List<SiteInfo> GetSiteInfoList()
        {
            // A device that fails to open with SymComException is left out silently; any other
            // exception type still propagates.
            var result = new List<SiteInfo>();
            foreach (var site in ReadDeviceList())
            {
                try
                {
                    SymCom sym = new SymCom(site.DeviceName, _logFilePath);
                    ISiteConnector li = CreateSiteConnector(sym, site);
                    result.Add(new SiteInfo { SymCom = sym, Info = li });
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (SymComException)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the site info given some parameters
        /// </summary>
        /// <param name="sym">sym</param>
        /// <param name="site">Middle man object between this class and "nrgcom.dll"</param>
        /// <returns>Site Info</returns>
        internal static ISiteConnector CreateSiteConnector(ISymCom sym, DeviceDescriptor site)
        {
            // Queries the device for its equipment info, so this throws if the device cannot
            // answer; callers either retry or skip the site.
            var device = sym.GetEquipInfo();

            return new SiteConnector(site.DeviceName)
            {
                ConnectionId = site.ConnectionId,
                Protocol = site.Protocol,
                DeviceHandle = sym.Handle,
                EquipmentInfo = device,
                EquipmentInfoExtended = new ExtendedEquipmentInfo()
            };
        }
        #endregion

        #region Native wrappers
        /// <summary>
        /// /Creates a device name through the DevName method of the SYCharacter object.
        /// </summary>
        /// <param name="connectionTransport">the connection transport</param>
        /// <param name="connectionId">the connection id or memory address</param>
        /// <returns>the name of the device to be used with nrgcom methods</returns>
        public string MakeDevName(ConnectionProtocol connectionTransport, uint connectionId)
        {
            // Buffer of 80 null characters that the native side writes the name into; the result
            // is cut at the first null left in it.
            var result = new string('\0', 80);
            InvokeCommandSent(ResourceStrings.GetString(192432601));
            var err = nrgcom_MakeDevName((uint) connectionTransport, connectionId, result);
            if (err != 0) throw new SymComException(ResourceStrings.GetString(192432601), null, err);
            // If the native side fills all 80 characters, IndexOf returns -1 and Substring throws.
            return result.Substring(0, result.IndexOf('\0'));
        }

        /// <summary>
        /// Returns the communication version.
        /// </summary>
        /// <returns>Version number</returns>
        public static string GetCommunicationVersion()
        {
            // Same in-place buffer scheme as MakeDevName, with room for 20 characters.
            var result = new string('\0', 20);
            InvokeCommandSent(ResourceStrings.GetString(192497751));
            var err = nrgcom_GetCommunicationVersion(result);
            if (err != 0) throw new SymComException(ResourceStrings.GetString(192497751), null, err);
            return result.Substring(0, result.IndexOf('\0'));
        }
        #endregion

        /// <summary>
        /// Says if the comm. listener is active
        /// </summary>
        /// <returns>only true if the lisener is runing Wheter the Etherent Instrument Comm. is working</returns>
        internal virtual bool IsListenerActive()
        {
            InvokeCommandSent(ResourceStrings.GetString(192497784));
            // Any nonzero code counts as not active; the code itself is discarded.
            if (nrgcom_ListenerActive() != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Command sent reporter
        /// </summary>
        /// <param name="command">command</param>
        internal static void InvokeCommandSent(string command)
        {
            // Raised before every native call with a text naming the call, so subscribers see each
            // request.
            CommandSent?.Invoke(command);
        }
        #endregion
    }
}
