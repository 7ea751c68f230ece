/*
 * Maps one remote-communication data point of a logger raw file between its packed binary record
 * and a typed object. FromBytes cuts the record out of a larger buffer and marshals it into a
 * private DataPointStructure. The properties read and write that struct, turning fixed-width byte
 * arrays into strings, stored seconds into DateTime values and single bits of Flags into booleans.
 * ToBytes marshals the struct back and stamps a CRC into its first two bytes, while ToXML,
 * ToColumnHeaders and ToColumnData render the same properties as XML elements or one
 * comma-separated row.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Implements IBaseElement over its own DataPointStructure, exposing the raw struct through
    /// ElementStructure alongside the typed properties that decode it.
    /// </summary>
    [Serializable]
    public class RemoteCommunicationDataPoint : DataPoint, IBaseElement<RemoteCommunicationDataPoint.DataPointStructure>
    {
        /// <summary>
        /// Widths of the four fixed text fields, used both as SizeConst for marshalling and as the
        /// width handed to StringToBytes, so the struct layout and the string setters agree on each
        /// field's size.
        /// </summary>
        internal const int OperatorLength = 18;
        internal const int PhoneNumLength = 15;
        internal const int ModemIdentLength = 30;
        internal const int SoftwareNotesLength = 30;

        /// <summary>
        /// Byte-for-byte image of the record: sequential layout with Pack = 1 leaves no padding, so
        /// the fields add up to 155 bytes (2 + 1 + 4 for the header and timestamp, 12 for the three
        /// counters, and on through the 30-byte SoftwareNotes). Reordering, resizing or inserting a
        /// field shifts every later offset in the marshalled bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// ToBytes overwrites the first two bytes of its output with the CRC of the rest of the
            /// record, and no accessor in this class reads the value held here.
            /// </summary>
            public UInt16 Crc;
            /// <summary>
            /// Set by the constructor from the element class and data point type; FromBytes
            /// replaces it with whatever the source record carries.
            /// </summary>
            public byte   ElementClassAndDataPointType;

            /// <summary>
            /// Whole seconds after EpochTime; the TimeStamp property does the conversion.
            /// </summary>
            public uint     TimeStamp;

            public uint     DurationInSec;
            public uint     DataTxInBytes;
            public uint     DataRxInBytes;
            public byte     Reason;
            public uint     iPackSN;
            public ushort   iPackModel;
            public byte     SignalStrength;
            public byte     FramingErrRate;
            public byte     Band;
            public byte     Network;
            public uint     IP;
            public uint     DNS1;
            public uint     DNS2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OperatorLength)]
            public byte[]   Operator;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = PhoneNumLength)]
            public byte[]   PhoneNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ModemIdentLength)]
            public byte[]   ModemIdent;
            public uint     Gateway;
            public uint     Subnet;
            public uint     FirstHostIP;
            public uint     SecondHostIP;
            public byte     NumConnections;
            public ushort   ErrorCode;
            /// <summary>
            /// Eight booleans packed into one byte, from bit 7 for FullDuplex down to bit 0 for
            /// Roaming, read and written through the flag properties.
            /// </summary>
            public byte     Flags;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SoftwareNotesLength)]
            public byte[]   SoftwareNotes;
        };
        /// <summary>
        /// Single store of state: every property reads or writes this struct, and FromBytes
        /// replaces it whole.
        /// </summary>
        private DataPointStructure _elementStructure;

        /// <summary>
        /// A default struct holds null references for its byte arrays, so the constructor allocates
        /// each one at the length its SizeConst declares before any string getter or ToBytes
        /// reaches them.
        /// </summary>
        public RemoteCommunicationDataPoint()
        {
            _elementStructure = new DataPointStructure()
                {
                    ElementClassAndDataPointType = new ElementClassAndTypeByte(
                                                   RawFileReader.ElementClass.DataPointElement,
                                                   DataPoint.DATAPOINTTYPES.SVRemoteComm).ByteValue
                };
            _elementStructure.Operator    = new byte[OperatorLength];
            _elementStructure.PhoneNum    = new byte[PhoneNumLength];
            _elementStructure.ModemIdent  = new byte[ModemIdentLength];
            _elementStructure.SoftwareNotes = new byte[SoftwareNotesLength];
        }

        /// <summary>
        /// Because this is a struct, the value crosses this property as a copy, but the copy's byte
        /// arrays are the same array objects held here, so writing into them changes this instance.
        /// </summary>
        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        /// <summary>
        /// Records RawStart and RawLength before the bounds check, so both hold the attempted
        /// position even when false is returned. The length comes from DataPoint.ByteLength for
        /// this type and package. Example: if RawLength comes back as 155 and start is 100, at
        /// least 255 bytes are needed; a 250-byte buffer yields false and leaves the previous
        /// struct untouched.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint)start;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, pkg);

            if (start + (int)RawLength > bytes.Length)
            {
                return false;
            }

            // Copies only this record's bytes so the converter marshals from offset zero of its
            // own array.
            byte[] elementBytes = bytes.Skip(start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(elementBytes);
            return true;
        }

        /// <summary>
        /// Marshals the current struct and computes a CRC over the bytes after the two-byte Crc
        /// slot; the struct's own Crc field is not changed.
        /// </summary>
        public override byte[] ToBytes()
        {
            byte[] buf = StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);
            byte[] cs = System.BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(buf, 2, buf.Length - 1));
            // BitConverter gives the low byte first on little-endian hosts, so putting cs[1] into
            // buf[0] stores the high byte first: a CRC of 0x1234 makes the record start 0x12,
            // 0x34.
            buf[0] = cs[1];
            buf[1] = cs[0];
            return buf;
        }

        /// <summary>
        /// Emits a RemoteCommunication element with one child per property, in the same order as
        /// the column output. The four text fields go through SecurityElement.Escape, which turns
        /// characters such as &lt; and &amp; into entities; numbers and addresses are written as
        /// ToString and Conversion.IPToString produce them.
        /// </summary>
        public override string ToXML(int Indent)
        {
            StringBuilder rc = new StringBuilder();
            rc.Append(XMLSimple.XMLOpen("RemoteCommunication", Indent));
            rc.Append(XMLSimple.XMLTag("Timestamp",          Indent+1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            rc.Append(XMLSimple.XMLTag("DurationInSec",      Indent+1, DurationInSec.ToString()));
            rc.Append(XMLSimple.XMLTag("DataTxInBytes",      Indent+1, DataTxInBytes.ToString()));
            rc.Append(XMLSimple.XMLTag("DataRxInBytes",      Indent+1, DataRxInBytes.ToString()));
            rc.Append(XMLSimple.XMLTag("Reason",             Indent+1, Reason.ToString()));
            rc.Append(XMLSimple.XMLTag("iPackSN",            Indent+1, iPackSN.ToString()));
            rc.Append(XMLSimple.XMLTag("iPackModel",         Indent+1, iPackModel.ToString()));
            rc.Append(XMLSimple.XMLTag("SignalStrength",     Indent+1, SignalStrength.ToString()));
            rc.Append(XMLSimple.XMLTag("FramingErrRate",     Indent+1, FramingErrRate.ToString()));
            rc.Append(XMLSimple.XMLTag("Band",               Indent+1, Band.ToString()));
            rc.Append(XMLSimple.XMLTag("Network",            Indent+1, Network.ToString()));
            rc.Append(XMLSimple.XMLTag("IP",                 Indent+1, Conversion.IPToString(IP)));
            rc.Append(XMLSimple.XMLTag("DNS1",               Indent+1, Conversion.IPToString(DNS1)));
            rc.Append(XMLSimple.XMLTag("DNS2",               Indent+1, Conversion.IPToString(DNS2)));
            rc.Append(XMLSimple.XMLTag("Operator",           Indent+1, SecurityElement.Escape(Operator.ToString())));
            rc.Append(XMLSimple.XMLTag("PhoneNumber",        Indent+1, SecurityElement.Escape(PhoneNum.ToString())));
            rc.Append(XMLSimple.XMLTag("Modem",              Indent+1, SecurityElement.Escape(ModemIdent.ToString())));
            rc.Append(XMLSimple.XMLTag("Gateway",            Indent+1, Conversion.IPToString(Gateway)));
            rc.Append(XMLSimple.XMLTag("Subnet",             Indent+1, Conversion.IPToString(Subnet)));
            rc.Append(XMLSimple.XMLTag("FirstHostIP",        Indent+1, Conversion.IPToString(FirstHostIP)));
            rc.Append(XMLSimple.XMLTag("SecondHostIP",       Indent+1, Conversion.IPToString(SecondHostIP)));
            rc.Append(XMLSimple.XMLTag("NumConnections",     Indent+1, NumConnections.ToString()));
            rc.Append(XMLSimple.XMLTag("ErrorCode",          Indent+1, ErrorCode.ToString()));
            // The flag children expand the Flags byte into eight True or False values instead of
            // writing the byte itself.
            rc.Append(XMLSimple.XMLTag("FullDuplex",         Indent+1, FullDuplex.ToString()));
            rc.Append(XMLSimple.XMLTag("Crossover",          Indent+1, Crossover.ToString()));
            rc.Append(XMLSimple.XMLTag("LinkPresent",        Indent+1, LinkPresent.ToString()));
            rc.Append(XMLSimple.XMLTag("CSD",                Indent+1, CSD.ToString()));
            rc.Append(XMLSimple.XMLTag("SMTP",               Indent+1, SMTP.ToString()));
            rc.Append(XMLSimple.XMLTag("FTP",                Indent+1, FTP.ToString()));
            rc.Append(XMLSimple.XMLTag("RCP",                Indent+1, RCP.ToString()));
            rc.Append(XMLSimple.XMLTag("Roaming",            Indent+1, Roaming.ToString()));
            rc.Append(XMLSimple.XMLTag("SoftwareNotes",      Indent+1, SecurityElement.Escape(SoftwareNotes.ToString())));
            rc.Append(XMLSimple.XMLClose("RemoteCommunication", Indent));
            return rc.ToString();
        }

        /// <summary>
        /// Thirty-two names whose order must match the values ToColumnData joins; adding a property
        /// means changing both in step.
        /// </summary>
        public override string ToColumnHeaders()
        {
            return "Timestamp,DurationInSec,DataTxInBytes,DataRxInBytes,Reason,iPackSN,iPackModel,SignalStrength,FramingErrRate,Band,Network,IP,DNS1,DNS2,Operator,PhoneNumber,Modem,Gateway,Subnet,FirstHostIP,SecondHostIP,NumConnections,ErrorCode,FullDuplex,Crossover,LinkPresent,CSD,SMTP,FTP,RCP,Roaming,SoftwareNotes";
        }


        /// <summary>
        /// Builds one row in the header order, with the text fields taken from their string
        /// properties and the eight flags written as True or False.
        /// </summary>
        public override string ToColumnData()
        {
            return                      TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," +
                                        DurationInSec.ToString() + "," +
                                        DataTxInBytes.ToString()  + "," +
                                        DataRxInBytes.ToString() + "," +
                                        Reason.ToString()  + "," +
                                        iPackSN.ToString() + "," +
                                        iPackModel.ToString()  + "," +
                                        SignalStrength.ToString() + "," +
                                        FramingErrRate.ToString() + "," +
                                        Band.ToString() + "," +
                                        Network.ToString()  + "," +
                                        Conversion.IPToString(IP) + "," +
                                        Conversion.IPToString(DNS1) + "," +
                                        Conversion.IPToString(DNS2)  + "," +
                                        Operator + "," +
                                        PhoneNum + "," +
                                        ModemIdent + "," +
                                        Conversion.IPToString(Gateway) + "," +
                                        Conversion.IPToString(Subnet) + "," +
                                        Conversion.IPToString(FirstHostIP) + "," +
                                        Conversion.IPToString(SecondHostIP) + "," +
                                        NumConnections.ToString() + "," +
                                        ErrorCode.ToString() + "," +
                                        FullDuplex.ToString() + "," +
                                        Crossover.ToString()  + "," +
                                        LinkPresent.ToString()  + "," +
                                        CSD.ToString() + "," +
                                        SMTP.ToString() + "," +
                                        FTP.ToString() + "," +
                                        RCP.ToString()  + "," +
                                        Roaming.ToString() + "," +
                                        SoftwareNotes;

        }

        // IDataPoint properties
        public override DateTime TimeStamp
        {
            // Adds the stored count of seconds to EpochTime, so a raw 90 reads back as EpochTime
            // plus 90 seconds.
            get
            {
                return EpochTime.AddSeconds(_elementStructure.TimeStamp);
            }
            // Casting the TotalSeconds double to uint drops the fraction, so EpochTime plus 90.7
            // seconds is stored as 90 and reads back without the 0.7.
            set
            {
                _elementStructure.TimeStamp = (uint)(value - EpochTime).TotalSeconds;
            }
        }

        // RemoteCommunicationDataPoint properties
        public uint DurationInSec
        {
            get
            {
                return _elementStructure.DurationInSec;
            }
            set
            {
                _elementStructure.DurationInSec = value;
            }
        }
        public uint DataTxInBytes
        {
            get
            {
                return _elementStructure.DataTxInBytes;
            }
            set
            {
                _elementStructure.DataTxInBytes = value;
            }
        }
        public uint DataRxInBytes
        {
            get
            {
                return _elementStructure.DataRxInBytes;
            }
            set
            {
                _elementStructure.DataRxInBytes = value;
            }
        }
        public byte Reason
        {
            get
            {
                return _elementStructure.Reason;
            }
            set
            {
                _elementStructure.Reason = value;
            }
        }
        public uint iPackSN
        {
            get
            {
                return _elementStructure.iPackSN;
            }
            set
            {
                _elementStructure.iPackSN = value;
            }
        }
        public ushort iPackModel
        {
            get
            {
                return _elementStructure.iPackModel;
            }
            set
            {
                _elementStructure.iPackModel = value;
            }
        }
        public byte SignalStrength
        {
            get
            {
                return _elementStructure.SignalStrength;
            }
            set
            {
                _elementStructure.SignalStrength = value;
            }
        }
        public byte FramingErrRate
        {
            get
            {
                return _elementStructure.FramingErrRate;
            }
            set
            {
                _elementStructure.FramingErrRate = value;
            }
        }
        public byte Band
        {
            get
            {
                return _elementStructure.Band;
            }
            set
            {
                _elementStructure.Band = value;
            }
        }
        public byte Network
        {
            get
            {
                return _elementStructure.Network;
            }
            set
            {
                _elementStructure.Network = value;
            }
        }
        /// <summary>
        /// Addresses stay as the raw uint from the record; only the XML and column output pass them
        /// through Conversion.IPToString.
        /// </summary>
        public uint IP
        {
            get
            {
                return _elementStructure.IP;
            }
            set
            {
                _elementStructure.IP = value;
            }
        }
        public uint DNS1
        {
            get
            {
                return _elementStructure.DNS1;
            }
            set
            {
                _elementStructure.DNS1 = value;
            }
        }
        public uint DNS2
        {
            get
            {
                return _elementStructure.DNS2;
            }
            set
            {
                _elementStructure.DNS2 = value;
            }
        }
        /// <summary>
        /// Reads the 18-byte array through BytesToString and writes through StringToBytes with
        /// OperatorLength, replacing the array object instead of filling the existing one.
        /// </summary>
        public string Operator
        {
            get
            {
                return StructureConverters.BytesToString(_elementStructure.Operator);
            }
            set
            {
                _elementStructure.Operator = StructureConverters.StringToBytes(value, OperatorLength);
            }
        }
        /// <summary>
        /// Same scheme as Operator over the 15-byte PhoneNum field.
        /// </summary>
        public string PhoneNum
        {
            get
            {
                return StructureConverters.BytesToString(_elementStructure.PhoneNum);
            }
            set
            {
                _elementStructure.PhoneNum = StructureConverters.StringToBytes(value, PhoneNumLength);
            }
        }
        /// <summary>
        /// Same scheme over the 30-byte ModemIdent field.
        /// </summary>
        public string ModemIdent
        {
            get
            {
                return StructureConverters.BytesToString(_elementStructure.ModemIdent);
            }
            set
            {
                _elementStructure.ModemIdent = StructureConverters.StringToBytes(value, ModemIdentLength);
            }
        }
        public uint Gateway
        {
            get
            {
                return _elementStructure.Gateway;
            }
            set
            {
                _elementStructure.Gateway = value;
            }
        }
        public uint Subnet
        {
            get
            {
                return _elementStructure.Subnet;
            }
            set
            {
                _elementStructure.Subnet = value;
            }
        }
        public uint FirstHostIP
        {
            get
            {
                return _elementStructure.FirstHostIP;
            }
            set
            {
                _elementStructure.FirstHostIP = value;
            }
        }
        public uint SecondHostIP
        {
            get
            {
                return _elementStructure.SecondHostIP;
            }
            set
            {
                _elementStructure.SecondHostIP = value;
            }
        }
        public byte NumConnections
        {
            get
            {
                return _elementStructure.NumConnections;
            }
            set
            {
                _elementStructure.NumConnections = value;
            }
        }
        public ushort ErrorCode
        {
            get
            {
                return _elementStructure.ErrorCode;
            }
            set
            {
                _elementStructure.ErrorCode = value;
            }
        }

        /// <summary>
        /// Bit 7 of Flags. Each flag setter hands the current Flags byte to UpdateBit and stores
        /// the returned byte back, so all eight flags share one field.
        /// </summary>
        public bool FullDuplex
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 7);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 7, value);
            }
        }
        public bool Crossover
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 6);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 6, value);
            }
        }
        public bool LinkPresent
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 5);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 5, value);
            }
        }
        public bool CSD
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 4);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 4, value);
            }
        }
        public bool SMTP
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 3);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 3, value);
            }
        }
        public bool FTP
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 2);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 2, value);
            }
        }
        public bool RCP
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 1);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 1, value);
            }
        }
        /// <summary>
        /// Bit 0, the lowest position used by the flag properties.
        /// </summary>
        public bool Roaming
        {
            get
            {
                return StructureConverters.IsBitSet(_elementStructure.Flags, 0);
            }
            set
            {
                _elementStructure.Flags = StructureConverters.UpdateBit(_elementStructure.Flags, 0, value);
            }
        }
        /// <summary>
        /// Same scheme as Operator over the 30-byte SoftwareNotes field.
        /// </summary>
        public string SoftwareNotes {
            get {
                return StructureConverters.BytesToString(_elementStructure.SoftwareNotes);
            }
            set {
                _elementStructure.SoftwareNotes = StructureConverters.StringToBytes(value, SoftwareNotesLength);
            }
        }

        /// <summary>
        /// Fixed type code; FromBytes relies on it to look up the record length, and it matches the
        /// type packed into the constructor's header byte.
        /// </summary>
        public override DATAPOINTTYPES DataPointType
        {
            get { return DATAPOINTTYPES.SVRemoteComm; }
        }
    }
}
