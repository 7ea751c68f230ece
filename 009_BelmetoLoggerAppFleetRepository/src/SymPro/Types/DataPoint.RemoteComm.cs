/*
 * Holds one communication session record from a logger and renders it as a CSV fragment. The
 * record covers duration, bytes sent and received, a reason byte, and modem, network and IP
 * details. There are two layouts: CSVEnhancedComm writes every exported field, and every other
 * mode writes a short subset. The header, row and blank methods each branch on the same mode test,
 * so all three must change together to keep columns aligned. Text for error codes, bands and
 * network types comes from the shared strings manager by category and number, and DecodeByteFlags
 * splits the reason byte into eight flag columns.
 */
using PortalStrings;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DataPointsSVRemoteComm : DataPoint
    {
        /// <summary>
        /// Exported through Conversion.SecondsToHMS after a cast to uint, so the column holds the
        /// converted form rather than a raw second count.
        /// </summary>
        private int _mDurationInSec;
        private int _mDataTxInBytes;
        private int _mDataRxInBytes;
        /// <summary>
        /// Bit flags for the session reason; each bit becomes its own column, highest bit first.
        /// </summary>
        private byte _mReason; 
        private int _mIPackSN;
        private short _mIPackModel;
        private byte _mSignalStrength;
        private byte _mFramingErrRate;
        private byte _mBand ;
        /// <summary>
        /// Addresses are stored as int; the export casts each to uint before passing it to
        /// Conversion.IPToString.
        /// </summary>
        private int _mIP;
        private int _mDNS1 ;
        private int _mDNS2 ;
        private string _mCarrier;
        private byte _mNetwork ;
        private string _mPhoneNum ;
        private string _mModemIdent ;
        private int _mGateway ;
        private int _mSubnet;
        private int _mFirstHostIP;
        private int _mSecondHostIP ;
        private byte _mNumConnections ;
        /// <summary>
        /// A value of 0 is printed as plain 0; any other value is looked up in the CellModemSocErrs
        /// strings.
        /// </summary>
        private short _mErrorCode;
        private bool _mFullDuplex ;
        private bool _mCrossover ;
        private bool _mLinkPresent ;
        private bool _mCSD ;
        private bool _mSMTP ;
        private bool _mFTP ;
        private bool _mRCP ;
        private bool _mRoaming ;
        private string _mSoftwareNotes;
        private Package _mPackage;

        public DataPointsSVRemoteComm()
        {
        }

        /// <summary>
        /// One StringsManager instance shared by all records of this type, obtained through
        /// GetInstance when the static field is initialised.
        /// </summary>
        static StringsManager Strings = StringsManager.GetInstance();

        public int DurationInSec
        {
            get { return _mDurationInSec; }
            set { _mDurationInSec = value; }
        }

        public int DataTxInBytes
        {
            get { return _mDataTxInBytes; }
            set { _mDataTxInBytes = value; }
        }

        public int DataRxInBytes
        {
            get { return _mDataRxInBytes; }
            set { _mDataRxInBytes = value; }
        }

        public byte Reason
        {
            get { return _mReason; }
            set { _mReason = value; }
        }

        public int IPackSN
        {
            get { return _mIPackSN; }
            set { _mIPackSN = value; }
        }

        public short IPackModel
        {
            get { return _mIPackModel; }
            set { _mIPackModel = value; }
        }        

        public byte SignalStrength
        {
            get { return _mSignalStrength; }
            set { _mSignalStrength = value; }
        }

        public byte FramingErrRate
        {
            get { return _mFramingErrRate; }
            set { _mFramingErrRate = value; }
        }

        public byte Band
        {
            get { return _mBand; }
            set { _mBand = value; }
        }

        public int IP
        {
            get { return _mIP; }
            set { _mIP = value; }
        }

        public int DNS1
        {
            get { return _mDNS1; }
            set { _mDNS1 = value; }
        }

        public int DNS2
        {
            get { return _mDNS2; }
            set { _mDNS2 = value; }
        }

        public string Carrier
        {
            get { return _mCarrier; }
            set { _mCarrier = value; }
        }

        public byte Network
        {
            get { return _mNetwork; }
            set { _mNetwork = value; }
        }

        public string PhoneNum
        {
            get { return _mPhoneNum; }
            set { _mPhoneNum = value; }
        }

        public string ModemIdent
        {
            get { return _mModemIdent; }
            set { _mModemIdent = value; }
        }

        public int Gateway
        {
            get { return _mGateway; }
            set { _mGateway = value; }
        }

        public int Subnet
        {
            get { return _mSubnet; }
            set { _mSubnet = value; }
        }

        public int FirstHostIP
        {
            get { return _mFirstHostIP; }
            set { _mFirstHostIP = value; }
        }

        public int SecondHostIP
        {
            get { return _mSecondHostIP; }
            set { _mSecondHostIP = value; }
        }

        public byte NumConnections
        {
            get { return _mNumConnections; }
            set { _mNumConnections = value; }
        }

        public short ErrorCode
        {
            get { return _mErrorCode; }
            set { _mErrorCode = value; }
        }

        public bool FullDuplex
        {
            get { return _mFullDuplex; }
            set { _mFullDuplex = value; }
        }

        public bool Crossover
        {
            get { return _mCrossover; }
            set { _mCrossover = value; }
        }

        public bool LinkPresent
        {
            get { return _mLinkPresent; }
            set { _mLinkPresent = value; }
        }

        public bool CSD
        {
            get { return _mCSD; }
            set { _mCSD = value; }
        }

        public bool SMTP
        {
            get { return _mSMTP; }
            set { _mSMTP = value; }
        }

        public bool FTP
        {
            get { return _mFTP; }
            set { _mFTP = value; }
        }

        public bool RCP
        {
            get { return _mRCP; }
            set { _mRCP = value; }
        }

        public bool Roaming
        {
            get { return _mRoaming; }
            set { _mRoaming = value; }
        }

        public string SoftwareNotes
        {
            get { return _mSoftwareNotes; }
            set { _mSoftwareNotes = value; }
        }

        public Package Package
        {
            get { return _mPackage; }
            set { _mPackage = value; }
        }

        /// <summary>
        /// The enhanced header lists 38 labels after the empty leading field, in exactly the order
        /// GetRawTabular writes them; the short header lists 16. Carrier and Band sit early in the
        /// short layout but late in the enhanced one, so the two row builders are not
        /// interchangeable.
        /// </summary>
        public static string GetDPTabularHeader(ExportMode exportMode)
        {
            if (exportMode == ExportMode.CSVEnhancedComm) return ",\"CON DUR\",\"CON_REASON_Bit7\",\"CON_REASON_Bit6\",\"CON_REASON_Bit5\",\"CON_REASON_Bit4\",\"CON_REASON_Bit3\",\"CON_REASON_Bit2\",\"CON_REASON_Bit1\",\"CON_REASON_Bit0\",\"BYTES SENT\",\"BYTES RECEIVED\",\"4GM565_Quality\",\"ErrorCode\",\"4GM565_SN\",\"4GM565_Model\",\"4GM565_ErrorRate\",\"Band\",\"IP Address\",\"DNS1\",\"DNS2\",\"Gateway\",\"Subnet\",\"FirstHostIP\",\"SecondHostIP\",\"NumConnections\",\"FullDuplex\",\"Crossover\",\"Link Present\",\"CSD\",\"SMTP\",\"FTP\",\"RCP\",\"Carrier\",\"Network\",\"Roaming\",\"Phone #\",\"4GM565_Ident\",\"SoftwareNotes\"";
            else return ",\"CON DUR\",\"CON_REASON_Bit7\",\"CON_REASON_Bit6\",\"CON_REASON_Bit5\",\"CON_REASON_Bit4\",\"CON_REASON_Bit3\",\"CON_REASON_Bit2\",\"CON_REASON_Bit1\",\"CON_REASON_Bit0\",\"BYTES SENT\",\"BYTES RECEIVED\",\"Carrier\",\"Band\",\"4GM565_Quality\",\"ErrorCode\",\"SoftwareNotes\"";
        }

        /// <summary>
        /// Static function to return a blank CSV data row for this class
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            //Needs more than you would expect because of the blank filler at the start
            if (exportMode == ExportMode.CSVEnhancedComm) return ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,";
            else return ",,,,,,,,,,,,,,,,";
        }

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            // Flags are decoded before the mode test because both layouts print them.
            CallFlags DecFlags = DecodeByteFlags(Reason);
            if (exportMode == ExportMode.CSVEnhancedComm)
            {
                // A filtered record gives a blank row only when filters are also requested.
                if (!(Filtered && applyFilters))
                {
                    // Byte counts, serial number, model and addresses are cast to unsigned before
                    // printing. A stored int of -1 therefore prints as 4294967295, and a model of
                    // -1 prints as 65535. Booleans print as True or False and bytes as plain
                    // decimals. A nonzero error code is looked up twice to print its text followed
                    // by its code in brackets. The string fields are inserted as they are, and a
                    // null one adds nothing between its commas.
                    return "," +
                        Conversion.SecondsToHMS((uint)DurationInSec) + "," +
                        DecFlags.Bit7.ToString() + "," +
                        DecFlags.Bit6.ToString() + "," +
                        DecFlags.Bit5.ToString() + "," +
                        DecFlags.Bit4.ToString() + "," +
                        DecFlags.Bit3.ToString() + "," +
                        DecFlags.Bit2.ToString() + "," +
                        DecFlags.Bit1.ToString() + "," +
                        DecFlags.Bit0.ToString() + "," +
                        ((uint)DataTxInBytes).ToString() + "," +
                        ((uint)DataRxInBytes).ToString() + "," +
                        SignalStrength.ToString() + "," +
                        (ErrorCode == 0 ? "0" : Strings.CID("CellModemSocErrs", ErrorCode).Printable + " (" + Strings.CID("CellModemSocErrs", ErrorCode).Code + ")") + "," +                        
                        ((uint)IPackSN).ToString() + "," +
                        ((ushort)IPackModel).ToString() + "," +
                        FramingErrRate.ToString() + "," +
                        Strings.CID("CellModemBands", Band).Printable + "," +
                        Conversion.IPToString((uint)IP) + "," +
                        Conversion.IPToString((uint)DNS1) + "," +
                        Conversion.IPToString((uint)DNS2) + "," +                           
                        Conversion.IPToString((uint)Gateway) + "," +
                        Conversion.IPToString((uint)Subnet) + "," +
                        Conversion.IPToString((uint)FirstHostIP) + "," +
                        Conversion.IPToString((uint)SecondHostIP) + "," +
                        NumConnections.ToString() + "," +
                        FullDuplex.ToString() + "," +
                        Crossover.ToString() + "," +
                        LinkPresent.ToString() + "," +
                        CSD.ToString() + "," +
                        SMTP.ToString() + "," +
                        FTP.ToString() + "," +
                        RCP.ToString() + "," +
                        Carrier + "," +
                        Strings.CID("CellModemNetwork", Network).Printable + "," +
                        Roaming.ToString() + "," +
                        PhoneNum + "," +
                        ModemIdent + "," +                                
                        SoftwareNotes; 
                }
                else return GetDPTabularBlank(exportMode);
            }
            else
            {
                // Short layout: the same duration, flag and byte columns, then carrier, band text
                // and signal strength. Next comes the error text without the bracketed code, with
                // 0 still printed as 0, and finally the notes.
                if (!(Filtered && applyFilters))
                {
                    return "," +                 
                        Conversion.SecondsToHMS((uint)DurationInSec) + "," + 
                        DecFlags.Bit7.ToString() + "," + 
                        DecFlags.Bit6.ToString() + "," + 
                        DecFlags.Bit5.ToString() + "," + 
                        DecFlags.Bit4.ToString() + "," + 
                        DecFlags.Bit3.ToString() + "," + 
                        DecFlags.Bit2.ToString() + "," + 
                        DecFlags.Bit1.ToString() + "," + 
                        DecFlags.Bit0.ToString() + "," +
                        ((uint)DataTxInBytes).ToString() + "," +
                        ((uint)DataRxInBytes).ToString() + "," +
                        Carrier + "," +
                        Strings.CID("CellModemBands", Band).Printable + "," +
                        SignalStrength.ToString() + "," +
                        (ErrorCode == 0 ? "0" : Strings.CID("CellModemSocErrs", ErrorCode).Printable) + "," +
                        SoftwareNotes;
                }

                else return GetDPTabularBlank(exportMode);
            }
        }

        public override DataPointClass Class
        {
            get { return DataPointClass.Communication; }
        }

        /// <summary>
        /// Tests each bit with its own mask. For example, a reason of 0x05 sets Bit0 and Bit2, and
        /// the row then prints False,False,False,False,False,True,False,True from Bit7 down.
        /// </summary>
        private CallFlags DecodeByteFlags(byte data)
        {
            // Every field is assigned before the return, which C# requires before an uninitialised
            // struct local can be used.
            CallFlags flags;       
            flags.Bit0 = (data & 0x01) > 0;
            flags.Bit1 = (data & 0x02) > 0;
            flags.Bit2 = (data & 0x04) > 0;
            flags.Bit3 = (data & 0x08) > 0;
            flags.Bit4 = (data & 0x10) > 0;
            flags.Bit5 = (data & 0x20) > 0;
            flags.Bit6 = (data & 0x40) > 0;
            flags.Bit7 = (data & 0x80) > 0;
            return flags;
        }

        /// <summary>
        /// A value type, so each decode returns its own independent set of flags.
        /// </summary>
        private struct CallFlags
        {
            public bool Bit7;
            public bool Bit6;
            public bool Bit5;
            public bool Bit4;
            public bool Bit3;
            public bool Bit2;
            public bool Bit1;
            public bool Bit0;
        }
    }
}
