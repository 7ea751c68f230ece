using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    /// Data Point for the SV Remote Communications Statistics
    /// </summary>
    public class DataPointsSVRemoteComm : DataPoint
    {
        /* --------------------------------------------------------------------
         * Private members
         * -------------------------------------------------------------------- */

        /// <summary>
        /// Length of time (in seconds) for this session
        /// </summary>
        private int m_DurationInSec;

        /// <summary>
        /// Number of bytes transferred from logger to host
        /// </summary>
        private int m_DataTxInBytes;

        /// <summary>
        /// Number of bytes transferred from host to logger
        /// </summary>
        private int m_DataRxInBytes;

        /// <summary>
        /// Could be VerifyCallPass or VerifyCallFail reasons
        /// </summary>
        private byte m_Reason;

        /// <summary>
        /// Derived from the Modem/IPack identification string
        /// </summary>
        private int m_IPackSN;

        /// <summary>
        /// Derived from the Modem/IPack identification string
        /// </summary>
        private Int16 m_IPackModel;

        /// <summary>
        /// Cell phone signal strength 90-128). 128 is none.
        /// </summary>
        private byte m_SignalStrength;

        /// <summary>
        /// Derived from the SF file. Between 0 and 99.
        /// </summary>
        private byte m_FramingErrRate;

        /// <summary>
        /// Derived from SF file. See PortalStrings module's 
        /// StringsManager singleton class with comms errors.
        /// </summary>
        private byte m_Band;

        /// <summary>
        /// IP address for logger
        /// </summary>
        private int m_IP=0;

        /// <summary>
        /// First DNS
        /// </summary>
        private int m_DNS1=0;

        /// <summary>
        /// Second DNS
        /// </summary>
        private int m_DNS2=0;

        /// <summary>
        /// String for the GSM/3G carrier.
        /// </summary>
        private string m_Carrier;

        /// <summary>
        /// Network; either 0(None), 1(GSM), or 2(UTMS)
        /// </summary>
        private byte m_Network;

        /// <summary>
        /// String for the phone number
        /// </summary>
        private string m_PhoneNum;

        /// <summary>
        /// Modem identification string (FW Version)
        /// </summary>
        private string m_ModemIdent;

        /// <summary>
        /// Networking Gateway
        /// </summary>
        private int m_Gateway=0;

        /// <summary>
        /// Networking Subnet
        /// </summary>
        private int m_Subnet=0;

        /// <summary>
        /// Host IP
        /// </summary>
        private int m_FirstHostIP=0;

        /// <summary>
        /// Host IP
        /// </summary>
        private int m_SecondHostIP=0;

        /// <summary>
        /// Number of times the logger connected with the host.
        /// (Taken from IpResults* log file)
        /// </summary>
        private byte m_NumConnections=0;

        /// <summary>
        /// The last error code we encountered, usually something
        /// that could not happen depending on how we call the API.
        /// (Again, from IpResults* log file)
        /// </summary>
        private Int16 m_ErrorCode=0;

        /// <summary>
        /// Are we using 100baseT FULL-DUPLEX interface?
        /// </summary>
        private bool m_FullDuplex=false;

        /// <summary>
        /// Is the Ethernet interface a CROSSOVER cable?
        /// </summary>
        private bool m_Crossover=false;

        /// <summary>
        /// Is there an Ethernet Link Pulse?
        /// </summary>
        private bool m_LinkPresent=false;

        /// <summary>
        /// Was this a Circuit-Switched Data (data only) session?
        /// </summary>
        private bool m_CSD=false;

        /// <summary>
        /// Was SMTP used?
        /// </summary>
        private bool m_SMTP=false;

        /// <summary>
        /// was FTP used?
        /// </summary>
        private bool m_FTP=false;

        /// <summary>
        /// Was RCP (REXEC, Remote EXECute) used?
        /// </summary>
        private bool m_RCP=false;

        /// <summary>
        /// Was the logger roaming?
        /// (Many older GSM phones radios do not support this).
        /// </summary>
        private bool m_Roaming=false;

        /// <summary>
        /// Notes if any, max 63 char incl. null
        /// </summary>
        private string m_SoftwareNotes;

        /// <summary>
        /// Reference to parent package class
        /// </summary>
        private Package m_Package;

        /// <summary>
        /// A single shared StringsManager instance turns codes into printable text. It looks up the
        /// tables "ErrorCodesDefault", "Bands" and "NetworkEnum" when rows are built.
        /// </summary>
        private static readonly StringsManager PortalStrings = StringsManager.GetInstance();

        /* --------------------------------------------------------------------
         * Properties
         * -------------------------------------------------------------------- */

        /// <summary>
        /// Length of time (in seconds) for this session
        /// </summary>
        public int DurationInSec
        {
            get
            {
                return m_DurationInSec;
            }
            set
            {
                m_DurationInSec = value;
            }
        }

        /// <summary>
        /// Number of bytes transferred from logger to host
        /// </summary>
        public int DataTxInBytes
        {
            get
            {
                return m_DataTxInBytes;
            }
            set
            {
                m_DataTxInBytes = value;
            }
        }

        /// <summary>
        /// Number of bytes transferred from host to logger
        /// </summary>
        public int DataRxInBytes
        {
            get
            {
                return m_DataRxInBytes;
            }
            set
            {
                m_DataRxInBytes = value;
            }
        }

        /// <summary>
        /// Could be VerifyCallPass or VerifyCallFail reasons
        /// </summary>
        public byte Reason
        {
            get
            {
                return m_Reason;
            }
            set
            {
                m_Reason = value;
            }
        }

        /// <summary>
        /// Derived from the Modem/IPack identification string
        /// </summary>
        public int IPackSN
        {
            get
            {
                return m_IPackSN;
            }
            set
            {
                m_IPackSN = value;
            }
        }

        /// <summary>
        /// Derived from the Modem/IPack identification string
        /// </summary>
        public Int16 IPackModel
        {
            get
            {
                return m_IPackModel;
            }
            set
            {
                m_IPackModel = value;
            }
        }

        /// <summary>
        /// Cell phone signal strength 90-128). 128 is none.
        /// </summary>
        public byte SignalStrength
        {
            get
            {
                return m_SignalStrength;
            }
            set
            {
                m_SignalStrength = value;
            }
        }

        /// <summary>
        /// Derived from the SF file. Between 0 and 99.
        /// </summary>
        public byte FramingErrRate
        {
            get
            {
                return m_FramingErrRate;
            }
            set
            {
                m_FramingErrRate = value;
            }
        }

        /// <summary>
        /// Derived from SF file. See PortalStrings module's 
        /// StringsManager singleton class with comms errors.
        /// </summary>
        public byte Band
        {
            get
            {
                return m_Band;
            }
            set
            {
                m_Band = value;
            }
        }

        /// <summary>
        /// IP address for logger
        /// </summary>
        public int IP
        {
            get
            {
                return m_IP;
            }
            set
            {
                m_IP = value;
            }
        }

        /// <summary>
        /// First DNS
        /// </summary>
        public int DNS1
        {
            get
            {
                return m_DNS1;
            }
            set
            {
                m_DNS1 = value;
            }
        }

        /// <summary>
        /// Second DNS
        /// </summary>
        public int DNS2
        {
            get
            {
                return m_DNS2;
            }
            set
            {
                m_DNS2 = value;
            }
        }

        /// <summary>
        /// String for the GSM/3G carrier.
        /// </summary>
        public string Carrier
        {
            get
            {
                return m_Carrier;
            }
            set
            {
                m_Carrier = value;
            }
        }

        /// <summary>
        /// Network; either 0(None), 1(GSM), or 2(UTMS)
        /// </summary>
        public byte Network
        {
            get
            {
                return m_Network;
            }
            set
            {
                m_Network = value;
            }
        }

        /// <summary>
        /// String for the phone number
        /// </summary>
        public string PhoneNum        
        {
            get
            {
                return m_PhoneNum;
            }
            set
            {
                m_PhoneNum = value;
            }
        }

        /// <summary>
        /// Modem identification string (FW Version)
        /// </summary>
        public string ModemIdent
        {
            get
            {
                return m_ModemIdent;
            }
            set
            {
                m_ModemIdent = value;
            }
        }

        /// <summary>
        /// Networking Gateway
        /// </summary>
        public int Gateway
        {
            get
            {
                return m_Gateway;
            }
            set
            {
                m_Gateway = value;
            }
        }

        /// <summary>
        /// Networking Subnet
        /// </summary>
        public int Subnet
        {
            get
            {
                return m_Subnet;
            }
            set
            {
                m_Subnet = value;
            }
        }

        /// <summary>
        /// Host IP
        /// </summary>
        public int FirstHostIP
        {
            get
            {
                return m_FirstHostIP;
            }
            set
            {
                m_FirstHostIP = value;
            }
        }

        /// <summary>
        /// Host IP
        /// </summary>
        public int SecondHostIP
        {
            get
            {
                return m_SecondHostIP;
            }
            set
            {
                m_SecondHostIP = value;
            }
        }

        /// <summary>
        /// Number of times the logger connected with the host.
        /// </summary>
        public byte NumConnections
        {
            get
            {
                return m_NumConnections;
            }
            set
            {
                m_NumConnections = value;
            }
        }

        /// <summary>
        /// The last error code we encountered
        /// </summary>
        public Int16 ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                m_ErrorCode = value;
            }
        }

        /// <summary>
        /// Are we using 100baseT FULL-DUPLEX interface?
        /// </summary>
        public bool FullDuplex
        {
            get
            {
                return m_FullDuplex;
            }
            set
            {
                m_FullDuplex = value;
            }
        }

        /// <summary>
        /// Is the Ethernet interface a CROSSOVER cable?
        /// </summary>
        public bool Crossover
        {
            get
            {
                return m_Crossover;
            }
            set
            {
                m_Crossover = value;
            }
        }

        /// <summary>
        /// Is there an Ethernet Link Pulse?
        /// </summary>
        public bool LinkPresent
        {
            get
            {
                return m_LinkPresent;
            }
            set
            {
                m_LinkPresent = value;
            }
        }

        /// <summary>
        /// Was this a Circuit-Switched Data (data only) session?
        /// </summary>
        public bool CSD
        {
            get
            {
                return m_CSD;
            }
            set
            {
                m_CSD = value;
            }
        }

        /// <summary>
        /// Was SMTP used?
        /// </summary>
        public bool SMTP
        {
            get
            {
                return m_SMTP;
            }
            set
            {
                m_SMTP = value;
            }
        }

        /// <summary>
        /// was FTP used?
        /// </summary>
        public bool FTP
        {
            get
            {
                return m_FTP;
            }
            set
            {
                m_FTP = value;
            }
        }

        /// <summary>
        /// Was RCP (REXEC, Remote EXECute) used?
        /// </summary>
        public bool RCP
        {
            get
            {
                return m_RCP;
            }
            set
            {
                m_RCP = value;
            }
        }

        /// <summary>
        /// Was the logger roaming?
        /// (Many older GSM phones radios do not support this).
        /// </summary>
        public bool Roaming
        {
            get
            {
                return m_Roaming;
            }
            set
            {
                m_Roaming = value;
            }
        }

        /// <summary>
        /// Notes if any, max 63 char incl. null
        /// </summary>
        public string SoftwareNotes
        {
            get
            {
                return m_SoftwareNotes;
            }
            set
            {
                m_SoftwareNotes = value;
            }
        }


        /// <summary>
        /// Reference to parent package class
        /// </summary>
        public Package Package
        {
            get
            {
                return m_Package;
            }
            set
            {
                m_Package = value;
            }
        }

        /// <summary>
        /// The header text and its column count must match the rows built by GetRawTabular and the
        /// blank row from GetDPTabularBlank for the same mode. LOGGER mode has a longer column set
        /// than every other mode.
        /// </summary>
        public static string GetDPTabularHeader(ExportMode exportMode)
        {
            // The LOGGER header begins with ModelNumber, and the row values follow the same order
            // as the header names.
            if (exportMode == ExportMode.LOGGER)
                return ",ModelNumber,SerialNumber,Carrier,Band,SignalStrength,IP,Gateway,Subnet,FirstDNSServer,SecondDNSSever,FirstHostIP,SecondHostIP,NumConnections,DataSent,DataReceived,FormattingErrorRate,Duplex,Crossover,Link,CSD,SMTP,FTP,RCP,Transmission,Roaming,DurationInSec,PhoneNumber,IPackConnectedIDString,SoftwareNotes";
            return ",DurationInSec,RPCClientAuthenticationFailed,RpcServerAuthenticationFailed,RPCTimeout,FailedRestart,FailedHangUp,FailedConnection,VerifyCallFail,NonrecoverableChatError,NumTxBytes,NumRxBytes,Carrier,Band,SignalStrength,ErrorCode,SoftwareNotes";
        }

        /// <summary>
        /// Used in place of a data row for filtered records, so each comma count must equal the
        /// column count of the header for that mode. Changing a header or a row in one place means
        /// updating all three.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            if (exportMode == ExportMode.LOGGER)
                return ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,";
            return ",,,,,,,,,,,,,,,,";
        }

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            // Each of the eight Reason bits becomes its own True or False column, written from bit
            // 7 down to bit 0. For example, Reason 5 gives
            // False,False,False,False,False,True,False,True.
            var bitMap = GetBitMap(Reason);

            // LOGGER mode writes the full network and interface detail. All other modes write only
            // the shorter session summary.
            if (exportMode == ExportMode.LOGGER)
            {
                // Unlike the measurement record, a filtered record here returns the blank row, so
                // the columns stay aligned.
                if ( ! Filtered || ! applyFilters)
                    return (
                        "," + (UInt16) IPackModel
                      + "," + (uint) IPackSN
                      + "," + Carrier
                      + "," + PortalStrings.CID("Bands", Band).Printable 
                      + "," + SignalStrength
                      + "," + Conversion.IPToString((uint)IP)
                      + "," + Conversion.IPToString((uint)Gateway)
                      + "," + Conversion.IPToString((uint)Subnet)
                      + "," + Conversion.IPToString((uint)DNS1)
                      + "," + Conversion.IPToString((uint)DNS2)
                      + "," + Conversion.IPToString((uint)FirstHostIP)
                      + "," + Conversion.IPToString((uint)SecondHostIP)
                      + "," + NumConnections 
                      + "," + (uint)DataTxInBytes
                      + "," + (uint)DataRxInBytes 
                      + "," + FramingErrRate 
                      + "," + FullDuplex
                      + "," + Crossover
                      + "," + LinkPresent
                      + "," + CSD
                      + "," + SMTP
                      + "," + FTP
                      + "," + RCP
                      + "," + PortalStrings.CID("NetworkEnum", Network).Printable 
                      + "," + Roaming
                      + "," + Conversion.SecondsToHMS((uint)DurationInSec) 
                      + "," + PhoneNum
                      + "," + ModemIdent 
                      + "," + SoftwareNotes);
                else
                    return GetDPTabularBlank(exportMode);
            }

            // Reached for every export mode other than LOGGER.
            if ( ! Filtered || ! applyFilters)
                return (
                    "," + Conversion.SecondsToHMS((uint)DurationInSec)
                  + "," + bitMap.Flag128 
                  + "," + bitMap.Flag64 
                  + "," + bitMap.Flag32
                  + "," + bitMap.Flag16
                  + "," + bitMap.Flag8
                  + "," + bitMap.Flag4
                  + "," + bitMap.Flag2
                  + "," + bitMap.Flag1
                  + "," + (uint)DataTxInBytes 
                  + "," + (uint)DataRxInBytes
                  + "," + Carrier
                  + "," + PortalStrings.CID("Bands", Band).Printable 
                  + "," + SignalStrength 
                  + "," + (ErrorCode == 0 ? "Success" : (PortalStrings.CID("ErrorCodesDefault", ErrorCode).Printable))
                  + "," + SoftwareNotes);

            // Filtered records in non-LOGGER modes also produce the blank row.
            return GetDPTabularBlank(exportMode);
        }

        /// <summary>
        /// Class of Data Point
        /// </summary>
        public override DataPoint.DataPointClass Class
        {
            get
            {
                return DataPoint.DataPointClass.Communication;
            }
        }

        /// <summary>
        /// For decoding m_Reason into various flags.
        /// </summary>
        /// <returns></returns>
        private ReasonFlags GetBitMap(byte reason)
        {
            // Bit n of reason becomes Flag(2^n). For example, reason 0x81 sets Flag1 and Flag128
            // and clears the rest.
            ReasonFlags bitMap;
            bitMap.Flag1 = ((reason&(1<<0)) > 0);
            bitMap.Flag2 = ((reason&(1<<1)) > 0);
            bitMap.Flag4 = ((reason&(1<<2)) > 0);
            bitMap.Flag8 = ((reason&(1<<3)) > 0);
            bitMap.Flag16 = ((reason&(1<<4)) > 0);
            bitMap.Flag32 = ((reason&(1<<5)) > 0);
            bitMap.Flag64 = ((reason&(1<<6)) > 0);
            bitMap.Flag128 = ((reason&(1<<7)) > 0);
            return bitMap;
        }

        /// <summary>
        /// Holds one bool per Reason bit, named by the bit's value. The fields are written out in
        /// declaration order, highest bit first.
        /// </summary>
        private struct ReasonFlags
        {
            public bool Flag128;
            public bool Flag64;
            public bool Flag32;
            public bool Flag16;
            public bool Flag8;
            public bool Flag4;
            public bool Flag2;
            public bool Flag1;
        }
    }
}
