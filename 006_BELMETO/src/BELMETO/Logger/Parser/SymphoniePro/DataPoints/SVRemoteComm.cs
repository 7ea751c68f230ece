using Belmeto.SymProCommon;
using System;
using System.Linq;
using System.Security;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    /**
    * In order to support multiple modems and remote communications protocols,
    * the remote communication history has been replaced with a new type that
    * provides more information about the host, the modem, and the hardware.
    */
    public class SVRemoteComm : DataPoint {
        #region Public Fields
        /**
        * The duration of the remote communication session in seconds
        */
        public uint DurationInSec;
        /**
        * The amount of data sent during the remote communication session
        */
        public uint DataTxInBytes;
        /**
        * The amount of data received during the remote communication
        */
        public uint DataRxInBytes;
        /**
        * The reason the session ended
        * 0x00: Session completed normally
        * 0x01: Connection Denied: Group not authorized
        * 0x02: Connection Denied: User not authorized
        * 0x03: Connection Denied: Circuit protocol not implemented
        * 0x06: Connection Denied: Unknown phone number
        * 0x07: AC Power Unplugged
        * 0x08: Low battery
        * 0x09: No carrier detected during modem connection
        * 0x0a: BPII modem timeout error
        * 0x0b: BPII modem start error
        * 0x0c: BPII modem connection complete error
        * 0x0b: asynchronous Loss connection
        * 0x0f: synchronous loss connection
        * 0x10: modem carrier time -out while sending the login phrase
        * Wireless Modems Only:
        * 0x18: property present in the configuration, missing from the programming PC
        * 0x19: property absent in the configuration, present on the programming PC
        * 0x1A: property modified in the programming PC
        */
        public byte Reason;
        //Identifies the iPack serial number.
        public uint iPackSN;
        /**
        * Identifies the iPack model number. Value is 902 real-time, 12 bit
        * logger, 32 bit wind speed, 0x1200–0x12FF; historical: 901 real-time,
        * 10 bit logger, 16 bit wind speed, 0x100–0x1FF; real-time Brutus
        * Analog, 0x400–0x4FF; historical Brutus Analog 0x300–0x3FF; RuggedLog
        * Web 10 bit Wind Speed, 0x2100–0x21FF; RuggedLog Web 16 bit Wind Speed,
        * 0x2000–0x20FF
        */
        public ushort iPackModel;
        /**
        * Modem signal strength
        */
        public byte SignalStrength;
        /**
        * The percentage of error encountered by the modem
        */
        public byte FramingErrRate;
        //The band frequency for modem communication
        public byte Band;
        //The modem service that the connection used, 0=Data, 1=GSM, 2=CDMA
        public byte Network;
        /**
        * The IP Address for the device
        */
        public uint IP;
        /*
        * The DNS Server addresses
        */
        public uint DNS1;
        /// <summary>
        /// DNS2 follows DNS1 directly, at offset 38.
        /// </summary>
        public uint DNS2;

        /*
        * The name of the modem’s operator
        */
        public string Operator;
        /*
        * The phone number of the communication modem
        */
        public string PhoneNum;
        /*
        * Modem identification string
        */
        public string ModemIdent;
        /// <summary>
        /// Gateway, Subnet and the two host addresses are stored as four-byte values and rendered
        /// through Conversion.IPToString, like IP and the DNS entries.
        /// </summary>
        public uint Gateway;
        public uint Subnet;
        public uint FirstHostIP;
        public uint SecondHostIP;
        public byte NumConnections;
        /*
        * Error code to indicate a failed remote communication session
        */
        public ushort ErrorCode;
        /**
        * Ethernet Transmission Type. True if 100BaseT, false if 10BaseT
        */
        public bool FullDuplex;
        /// <summary>
        /// Crossover and LinkPresent come from indices 6 and 5 of the shared flag byte at offset
        /// 124.
        /// </summary>
        public bool Crossover;
        public bool LinkPresent;
        /**
        * The modem connection type, true if the modem used was CSD, false if PSD
        */
        public bool CSD;
        /**
        * Configuration option indicating the use of SNTP protocol
        */
        public bool SNTP;
        /**
        * Configuration option indicating the use of FTP protocol
        */
        public bool FTP;
        /**
        * Configuration option indicating the use of RCP protocol
        */
        public bool RCP;
        /**
        * true if roaming option was used, false otherwise
        */
        public bool Roaming;
        /**
        * Software file name indicating the host software version
        */
        public string SoftwareNotes;
        #endregion Fields
        #region Constructors
        public SVRemoteComm() : base() {
        }
        #endregion Constructors
        #region Methods
        /// <summary>
        /// The four text fields go through SecurityElement.Escape so characters such as &lt; and
        /// &amp; cannot break their element. ToString is called on each, so Operator, PhoneNum,
        /// ModemIdent and SoftwareNotes must all be non-null.
        /// </summary>
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            // The format label only names the encoding. The value is read with the same
            // FourByteToDate call as the other points, with no millisecond part added.
            sb.Append(Conversion.Indent("<TimeStamp format=\"Nine Byte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<DurationInSec>" + DurationInSec + "</DurationInSec>", Indent + 1));

            sb.Append(Conversion.Indent("<DataTxInBytes>" + DataTxInBytes + "</DataTxInBytes>", Indent + 1));

            sb.Append(Conversion.Indent("<DataRxInBytes>" + DataRxInBytes + "</DataRxInBytes>", Indent + 1));

            sb.Append(Conversion.Indent("<Reason>" + Reason + "</Reason>", Indent + 1));

            sb.Append(Conversion.Indent("<iPackSN>" + iPackSN + "</iPackSN>", Indent + 1));

            sb.Append(Conversion.Indent("<iPackModel>" + iPackModel + "</iPackModel>", Indent + 1));

            sb.Append(Conversion.Indent("<SignalStrength>" + SignalStrength + "</SignalStrength>", Indent + 1));

            sb.Append(Conversion.Indent("<FramingErrRate>" + FramingErrRate + "</FramingErrRate>", Indent + 1));

            sb.Append(Conversion.Indent("<Band>" + Band + "</Band>", Indent + 1));

            sb.Append(Conversion.Indent("<Network>" + Network + "</Network>", Indent + 1));

            sb.Append(Conversion.Indent("<IP>" + Conversion.IPToString(IP) + "</IP>", Indent + 1));

            sb.Append(Conversion.Indent("<DNS1>" + Conversion.IPToString(DNS1) + "</DNS1>", Indent + 1));

            sb.Append(Conversion.Indent("<DNS2>" + Conversion.IPToString(DNS2) + "</DNS2>", Indent + 1));

            sb.Append(Conversion.Indent("<Operator>" + SecurityElement.Escape(Operator.ToString()) + "</Operator>", Indent + 1));

            sb.Append(Conversion.Indent("<PhoneNum>" + SecurityElement.Escape(PhoneNum.ToString()) + "</PhoneNum>", Indent + 1));

            sb.Append(Conversion.Indent("<ModemIdent>" + SecurityElement.Escape(ModemIdent.ToString()) + "</ModemIdent>", Indent + 1));

            sb.Append(Conversion.Indent("<Gateway>" + Conversion.IPToString(Gateway) + "</Gateway>", Indent + 1));

            sb.Append(Conversion.Indent("<Subnet>" + Conversion.IPToString(Subnet) + "</Subnet>", Indent + 1));

            sb.Append(Conversion.Indent("<FirstHostIP>" + Conversion.IPToString(FirstHostIP) + "</FirstHostIP>", Indent + 1));

            sb.Append(Conversion.Indent("<SecondHostIP>" + Conversion.IPToString(SecondHostIP) + "</SecondHostIP>", Indent + 1));

            sb.Append(Conversion.Indent("<NumConnections>" + NumConnections + "</NumConnections>", Indent + 1));

            sb.Append(Conversion.Indent("<ErrorCode>" + ErrorCode + "</ErrorCode>", Indent + 1));

            sb.Append(Conversion.Indent("<FullDuplex>" + FullDuplex.ToString() + "</FullDuplex>", Indent + 1));

            sb.Append(Conversion.Indent("<Crossover>" + Crossover.ToString() + "</Crossover>", Indent + 1));

            sb.Append(Conversion.Indent("<LinkPresent>" + LinkPresent.ToString() + "</LinkPresent>", Indent + 1));

            sb.Append(Conversion.Indent("<CSD>" + CSD.ToString() + "</CSD>", Indent + 1));

            sb.Append(Conversion.Indent("<SNTP>" + SNTP.ToString() + "</SNTP>", Indent + 1));

            sb.Append(Conversion.Indent("<FTP>" + FTP.ToString() + "</FTP>", Indent + 1));

            sb.Append(Conversion.Indent("<RCP>" + RCP.ToString() + "</RCP>", Indent + 1));

            sb.Append(Conversion.Indent("<Roaming>" + Roaming.ToString() + "</Roaming>", Indent + 1));

            sb.Append(Conversion.Indent("<SoftwareNotes>" + SecurityElement.Escape(SoftwareNotes.ToString()) + "</SoftwareNotes>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }
        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,DurationInSec,DataTxInBytes,DataRxInBytes,Reason,iPackSN,iPackModel,SignalStrength,FramingErrRate,Band,Network,IP,DNS1,DNS2,Operator,PhoneNum,ModemIdent,Gateway,Subnet,FirstHostIP,SecondHostIP,NumConnections,ErrorCode,FullDuplex,Crossover,LinkPresent,CSD,SNTP,FTP,RCP,Roaming,SoftwareNotes";
        }
        /// <summary>
        /// Keep this sequence in step with ToColumnHeaders whenever a field is added or moved.
        /// Booleans print as True or False through bool.ToString.
        /// </summary>
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                + DataPointType + ","
                + DurationInSec + ","
                + DataTxInBytes + ","
                + DataRxInBytes + ","
                + Reason + ","
                + iPackSN + ","
                + iPackModel + ","
                + SignalStrength + ","
                + FramingErrRate + ","
                + Band + ","
                + Network + ","
                + Conversion.IPToString(IP) + ","
                + Conversion.IPToString(DNS1) + ","
                + Conversion.IPToString(DNS2) + ","
                + Operator + ","
                + PhoneNum + ","
                + ModemIdent + ","
                + Conversion.IPToString(Gateway) + ","
                + Conversion.IPToString(Subnet) + ","
                + Conversion.IPToString(FirstHostIP) + ","
                + Conversion.IPToString(SecondHostIP) + ","
                + NumConnections + ","
                + ErrorCode + ","
                + FullDuplex.ToString() + ","
                + Crossover.ToString() + ","
                + LinkPresent.ToString() + ","
                + CSD.ToString() + ","
                + SNTP.ToString() + ","
                + FTP.ToString() + ","
                + RCP.ToString() + ","
                + Roaming.ToString() + ","
                + SoftwareNotes;
        }
        #endregion Methods
        #region Private Methods
        /// <summary>
        /// Fixed layout, with offsets relative to i; the first three bytes are not read here. Reads
        /// reach as far as offset 154, so the length check guards them only while ByteLength for
        /// this type covers that far. int plus uint widens to long, so the check cannot wrap.
        /// </summary>
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            // Unlike SVGenericRaw, no millisecond value is added to this timestamp.
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // Duration and the two byte totals are consecutive four-byte values at 7, 11 and 15.
            // Reason is the single byte right after them.
            DurationInSec = Conversion.FourByteToUInt(Bytes, i + 7);
            DataTxInBytes = Conversion.FourByteToUInt(Bytes, i + 11);
            DataRxInBytes = Conversion.FourByteToUInt(Bytes, i + 15);
            Reason = Bytes[i + 19];
            // The serial number and model follow at 20 and 24. The model takes two bytes, so the
            // signal byte starts at 26.
            iPackSN = Conversion.FourByteToUInt(Bytes, i + 20);
            iPackModel = Conversion.TwoByteToUShort(Bytes, i + 24);
            SignalStrength = Bytes[i + 26];
            FramingErrRate = Bytes[i + 27];
            Band = Bytes[i + 28];
            Network = Bytes[i + 29];
            // The three addresses sit back to back from 30 to 41, and the text fields begin right
            // after, at 42.
            IP = Conversion.FourByteToUInt(Bytes, i + 30);
            DNS1 = Conversion.FourByteToUInt(Bytes, i + 34);
            DNS2 = Conversion.FourByteToUInt(Bytes, i + 38);
            // Each string is bounded by the start and end offsets passed to BytesNullToStr. The
            // next field starts one byte past each end, so widening a bound overlaps the following
            // field.
            Operator = Conversion.BytesNullToStr(Bytes, i + 42, i + 59);
            PhoneNum = Conversion.BytesNullToStr(Bytes, i + 60, i + 74);
            ModemIdent = Conversion.BytesNullToStr(Bytes, i + 75, i + 104);
            // Network settings restart at 105 as four four-byte values, ending just before
            // NumConnections at 121.
            Gateway = Conversion.FourByteToUInt(Bytes, i + 105);
            Subnet = Conversion.FourByteToUInt(Bytes, i + 109);
            FirstHostIP = Conversion.FourByteToUInt(Bytes, i + 113);
            SecondHostIP = Conversion.FourByteToUInt(Bytes, i + 117);
            NumConnections = Bytes[i + 121];
            // The two-byte error code at 122 leaves offset 124 for the flag byte.
            ErrorCode = Conversion.TwoByteToUShort(Bytes, i + 122);
            // Eight flags share the byte at 124, each using one index from 7 (FullDuplex) down to
            // 0 (Roaming). Reordering these lines does not change which bit each flag reads.
            FullDuplex = Conversion.BitToBool(Bytes, i + 124, 7);
            Crossover = Conversion.BitToBool(Bytes, i + 124, 6);
            LinkPresent = Conversion.BitToBool(Bytes, i + 124, 5);
            CSD = Conversion.BitToBool(Bytes, i + 124, 4);
            SNTP = Conversion.BitToBool(Bytes, i + 124, 3);
            FTP = Conversion.BitToBool(Bytes, i + 124, 2);
            RCP = Conversion.BitToBool(Bytes, i + 124, 1);
            Roaming = Conversion.BitToBool(Bytes, i + 124, 0);
            // This is the last field, and it is bounded at offset 154.
            SoftwareNotes = Conversion.BytesNullToStr(Bytes, i + 125, i + 154);
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.SVRemoteComm; } }
        #endregion Properties
    }
}
