/*
 * Maps one daily calculated channel record between a byte buffer and a packed structure, and
 * exposes its fields as typed properties for XML and column output. FromBytes copies the record's
 * slice into DataPointStructure and then decodes the nested rate block into the separate Rate
 * object. ToBytes reverses this: it stamps the class and type byte, writes Rate back into the
 * structure, marshals it and fills the leading CRC. Rate and the structure's Rate field are two
 * copies, kept in step only by those two calls. The channel-number properties share the Float_1
 * and Float_2 scratch slots, and which of them is live depends on Function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Every property except Rate and TimeStamp reads and writes _elementStructure directly, so
    /// that structure is what ToBytes serialises.
    /// </summary>
    [Serializable]
    public class DailyCalculatedChannel : DataPoint, IBaseElement<DailyCalculatedChannel.DataPointStructure>
    {
        /// <summary>
        /// This is a struct value, so the ElementStructure getter hands out a copy and writes to
        /// that copy's fields do not reach this field. The copy's Description and Units arrays are
        /// still the same array references.
        /// </summary>
        internal DataPointStructure _elementStructure;
        /// <summary>
        /// With Pack = 1 this is five bytes on the wire: two ushorts, then the flag byte.
        /// GetChannelRates decodes it into a ChannelRates object, and SetChannelRatesStructure
        /// rebuilds it from one.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ChannelRatesStructure
        {
            /// <summary>
            /// Data Point Period in seconds
            ///
            ///  0 = 30 seconds<br />
            ///  1 = 1 minute<br />
            ///  2 = 5 minutes<br />
            ///  3 = 10 minutes<br />
            ///  4 = 30 minutes<br />
            ///  5 = 1 hour<br />
            /// </summary>
            public ushort DataPointPeriodSec;                   //Data Point Period in seconds
            public ushort SampleRateMs;                         //Sample Rate in milliseconds
            public byte Flags;   //7: StatisticDataEnabled<br />
            //6: RawSamplesEnabled<br />
            //5-2: DataType<br />
            //1-0: Reserved
        }
        /// <summary>
        /// Pack = 1 leaves no padding: 2 CRC bytes, 1 class byte, 20 description bytes, 10 units
        /// bytes, 1 function byte, 16 float bytes, 2 scratch bytes, 5 rate bytes and 1 channel
        /// byte, 58 bytes in all.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// Holds zero or whatever FromBytes read, until ToBytes overwrites these two bytes
            /// after marshalling the rest.
            /// </summary>
            public ushort Crc;

            public byte ElementClassAndDataPointType;//Ext Element | Daily Calculated Channel

            /// <summary>
            /// Both arrays must have their SizeConst lengths when marshalled, which is why the
            /// constructor allocates 20 and 10 bytes and the string setters pass 20 and 10.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Description;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] Units;
            /// <summary>
            /// The Function and DataType properties each rewrite this whole byte from both nibbles.
            /// </summary>
            public byte CalculatedFunctionAndDataType;//7-4: MathChannelFunction <br />
                                                      //3-0: DataType
            public float Float_1;                   //4 bytes of scratch storage for this math function
            public float Float_2;                   //4 bytes of scratch storage for this math function
            public float Float_3;                   //4 bytes of scratch storage for this math function
            public float Float_4;                   //4 bytes of scratch storage for this math function
            public byte Byte_1;                     //First byte of scratch storage for this math function                                         
            public byte Byte_2;                     //Second byte of scratch storage for this math function
            public ChannelRatesStructure Rate;
            public byte Channel;                    //Channel that this is derived from

        }

        /// <summary>
        /// Allocates the fixed-length arrays so a fresh instance can be marshalled, and creates an
        /// empty Rate. The class and type byte, Function and DataType all stay zero until ToBytes
        /// or a setter changes them.
        /// </summary>
        public DailyCalculatedChannel()
        {
            _elementStructure = new DailyCalculatedChannel.DataPointStructure();
            _elementStructure.Units = new byte[10];
            _elementStructure.Description = new byte[20];
            Rate = new ChannelRates();
        }
        
        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }
        /// <summary>
        /// Float_1 is shared with NumeratorChannel and InputChannel, and Float_2 with
        /// DenominatorChannel. A setter whose function does not match writes 0 into the shared
        /// slot, so set Function first and only then the matching properties. For example, with
        /// Function RatioBased, NumeratorChannel = 5 stores 5.0 in Float_1; a later GHIChannel = 3
        /// resets Float_1 to 0, and NumeratorChannel then reads 0.
        /// </summary>
        public int GHIChannel
        {
            get
            {
                // The int cast truncates toward zero, so a stored 7.9 reads as 7.
                if (Function == CalculatedMathFunction.GHIBasedCalc)
                    return (int)_elementStructure.Float_1;
                return 0;
            }
            set
            {
                if (Function == CalculatedMathFunction.GHIBasedCalc)
                    _elementStructure.Float_1 = (float)value;
                else
                    _elementStructure.Float_1 = 0;
            }
        }
        public int DIFChannel
        {
            get
            {
                if (Function == CalculatedMathFunction.GHIBasedCalc)
                    return (int)_elementStructure.Float_2;
                return 0;
            }
            set
            {
                if (Function == CalculatedMathFunction.GHIBasedCalc)
                    _elementStructure.Float_2 = (float)value;
                else
                    _elementStructure.Float_2 = 0;
            }
        }
        /// <summary>
        /// RatioBased and PlaneOfArrayTransposition both use this Float_1 and Float_2 pair, the
        /// same slots the GHI pair uses.
        /// </summary>
        public int NumeratorChannel
        {
            get
            {
                if (Function == CalculatedMathFunction.RatioBased ||
                    Function == CalculatedMathFunction.PlaneOfArrayTransposition)

                    return (int)_elementStructure.Float_1;
                return 0;
            }
            set
            {
                if (Function == CalculatedMathFunction.RatioBased ||
                    Function == CalculatedMathFunction.PlaneOfArrayTransposition)

                    _elementStructure.Float_1 = (float)value;
                else
                    _elementStructure.Float_1 = 0;
            }
        }
        public int DenominatorChannel
        {
            get
            {
                if (Function == CalculatedMathFunction.RatioBased ||
                    Function == CalculatedMathFunction.PlaneOfArrayTransposition)

                    return (int)_elementStructure.Float_2;
                return 0;
            }
            set
            {
                if (Function == CalculatedMathFunction.RatioBased ||
                    Function == CalculatedMathFunction.PlaneOfArrayTransposition)

                    _elementStructure.Float_2 = (float)value;
                else
                    _elementStructure.Float_2 = 0;
            }
        }
        /// <summary>
        /// Only Float_1 is used here, so under RunningAvg or SwingingCumulative Float_2 keeps
        /// whatever it held before.
        /// </summary>
        public int InputChannel
        {
            get
            {
                if (Function == CalculatedMathFunction.RunningAvg ||
                    Function == CalculatedMathFunction.SwingingCumulative)
                    return (int)_elementStructure.Float_1;
                return 0;
            }
            set
            {
                if (Function == CalculatedMathFunction.RunningAvg ||
                    Function == CalculatedMathFunction.SwingingCumulative)
                    _elementStructure.Float_1 = (float)value;
                else
                    _elementStructure.Float_1 = 0;
            }
        }
        private DateTime _timeStamp;
        /// <summary>
        /// The setter rebuilds the value from its parts, which drops milliseconds and finer ticks
        /// and leaves Kind Unspecified; 12:00:05.750 is stored as 12:00:05.
        /// </summary>
        public override DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }
            set
            {
                _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
            }
        }

        /// <summary>
        /// Working copy of the rate block. Edits here reach the bytes only when ToBytes calls
        /// SetChannelRatesStructure, and FromBytes replaces this object outright.
        /// </summary>
        public ChannelRates Rate { get; set; }

        /// <summary>
        /// Bits 7 and 6 of the flag byte become the two booleans, and BitPackToUInt, called with 2
        /// and 4, yields DataType.
        /// </summary>
        internal ChannelRates GetChannelRates()
        {
            var ret = new ChannelRates();
            ret.DataPointPeriodSec = _elementStructure.Rate.DataPointPeriodSec;
            ret.SampleRateMs = _elementStructure.Rate.SampleRateMs;
            ret.StatisticalDataEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 7);
            ret.RawSamplesEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 6);
            ret.DataType = (SVDataType)Conversion.BitPackToUInt(new byte[] { _elementStructure.Rate.Flags }, 0, 2, 4);
            return ret;
        }
        /// <summary>
        /// Must run before StructureToBytes, which reads only the structure; without it, edits to
        /// Rate are not serialised.
        /// </summary>
        internal void SetChannelRatesStructure()
        {
            _elementStructure.Rate.DataPointPeriodSec = Rate.DataPointPeriodSec;
            _elementStructure.Rate.SampleRateMs = Rate.SampleRateMs;
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 7, Rate.StatisticalDataEnabled);
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 6, Rate.RawSamplesEnabled);

            // Clears bits 5-2 while keeping the two booleans just written and the reserved bits
            // 1-0, then shifts DataType into place, so a value of 5 becomes 0b00010100. A value
            // above 15 would reach bits 6 and 7 and change the booleans.
            _elementStructure.Rate.Flags &= 0b11000011;
            _elementStructure.Rate.Flags |= (byte)((int)Rate.DataType << 2);
        }
        /// <summary>
        /// The stored byte is the public number minus 100: setting 105 stores 5, and a stored 5
        /// reads as 105. Both casts wrap modulo 256, so any value round-trips; setting 99 stores
        /// 255, which reads back as 99.
        /// </summary>
        public byte Channel
        {
            get
            {
                return (byte)(_elementStructure.Channel + 1 + 99);
            }
            set
            {
                _elementStructure.Channel = (byte)((int)value - 1 - 99);
            }
        }
        /// <summary>
        /// Units and Description both replace their whole array with StringToBytes output, using
        /// the length argument that matches the field's SizeConst, and hand the stored array to
        /// BytesToString when read.
        /// </summary>
        public string Units
        {
            get
            {
                return StructureConverters.BytesToString(_elementStructure.Units);
            }

            set
            {
                _elementStructure.Units = StructureConverters.StringToBytes(value, 10);
            }
        }
        public string Description
        {
            get
            {
                return StructureConverters.BytesToString(_elementStructure.Description);
            }

            set
            {
                _elementStructure.Description = StructureConverters.StringToBytes(value, 20);
            }
        }

        /// <summary>
        /// RawStart and RawLength are recorded before the bounds check. On a false return they
        /// describe the slice that did not fit, while the structure and Rate stay as they were. For
        /// example, if ByteLength gives 58, a start of 100 needs a buffer of at least 158 bytes.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            this.RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, pkg);
            if (start + RawLength > bytes.Length)
                return false;

            TimeStamp = pkg.TimeStamp;
            // Rate has to be rebuilt after the structure is replaced, because it is only ever
            // filled from the structure's rate block.
            var daily = bytes.Skip(start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(daily);
            Rate = GetChannelRates();
            return true;
        }

        /// <summary>
        /// The order matters: the class byte and rate block go into the structure first,
        /// marshalling comes next, and the CRC is written last so that it covers the final content
        /// from offset 2 onward.
        /// </summary>
        public override byte[] ToBytes()
        {
            var classAndType = new ElementClassAndTypeByte(RawFileReader.ElementClass.ExtendedElement, DATAPOINTTYPES.DailyCalculatedChannel);
            _elementStructure.ElementClassAndDataPointType = classAndType.ByteValue;
            SetChannelRatesStructure();
            var ret = StructureConverters.StructureToBytes(ElementStructure);
            var crc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(ret, 2, ret.Length - 1));
            // The CRC is stored with BitConverter's second byte first, so on a little-endian
            // machine the high byte lands at offset 0.
            ret[0] = crc[1];
            ret[1] = crc[0];
            return ret;
        }

        /// <summary>
        /// All five channel properties are written whatever Function is, so those that do not match
        /// it appear as 0. The Rate values come from the Rate object, so they show edits not yet
        /// written to the structure.
        /// </summary>
        public override string ToXML(int Indent)
        {
            var ret = new StringBuilder();
            ret.Append(XMLSimple.XMLOpen("DailyCalculatedChannel", Indent));
            ret.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString(Constants.DATETIME_FORMAT_LOG)));
            ret.Append(XMLSimple.XMLTag("Description", Indent + 1, Description.ToString()));
            ret.Append(XMLSimple.XMLTag("Units", Indent + 1, Units.ToString()));
            ret.Append(XMLSimple.XMLTag("DataType", Indent + 1, DataType.ToString()));
            ret.Append(XMLSimple.XMLTag("Function", Indent + 1, Function.ToString()));
            ret.Append(XMLSimple.XMLTag("GHIChannel", Indent + 1, GHIChannel.ToString()));
            ret.Append(XMLSimple.XMLTag("DIFChannel", Indent + 1, DIFChannel.ToString()));
            ret.Append(XMLSimple.XMLTag("DenominatorChannel", Indent + 1, DenominatorChannel.ToString()));
            ret.Append(XMLSimple.XMLTag("NumeratorChannel", Indent + 1, NumeratorChannel.ToString()));
            ret.Append(XMLSimple.XMLTag("InputChannel", Indent + 1, InputChannel.ToString()));
            ret.Append(XMLSimple.XMLOpen("Rate", Indent + 1));
            ret.Append(XMLSimple.XMLTag(nameof(Rate.DataPointPeriodSec), Indent + 2, Rate.DataPointPeriodSec.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(Rate.SampleRateMs), Indent + 2, Rate.SampleRateMs.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(Rate.StatisticalDataEnabled), Indent + 2, Rate.StatisticalDataEnabled.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(Rate.RawSamplesEnabled), Indent + 2, Rate.RawSamplesEnabled.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(Rate.DataType), Indent + 2, Rate.DataType.ToString()));
            ret.Append(XMLSimple.XMLClose("Rate", Indent + 1));
            ret.Append(XMLSimple.XMLTag("Channel", Indent + 1, Channel.ToString()));
            ret.Append(XMLSimple.XMLClose("DailyCalculatedChannel", Indent));
            return ret.ToString();
        }
        //7-4: MathChannelFunction <br />
        //3-0: DataType
        public CalculatedMathFunction Function { get { return (CalculatedMathFunction)HighNibble(_elementStructure.CalculatedFunctionAndDataType); } set { _elementStructure.CalculatedFunctionAndDataType = SetByte((byte)value, (byte)DataType); } }
        /// <summary>
        /// Function and DataType each rebuild the byte through SetByte from the new value and the
        /// other's current nibble. For example, enum values 3 and 2 give 0x32.
        /// </summary>
        public CalculatedDataType DataType { get { return (CalculatedDataType)LowNibble(_elementStructure.CalculatedFunctionAndDataType); } set { _elementStructure.CalculatedFunctionAndDataType = SetByte((byte)Function, (byte)value); } }
        /// <summary>
        /// datatype is not masked, so a value above 15 would overwrite bits of the function nibble.
        /// </summary>
        private static byte SetByte(byte val, byte datatype)
        {
            return (byte)((val << 4) | datatype);
        }

        private byte HighNibble(byte val)
        {
            return (byte)((val >> 4) & 0b00001111);
        }
        private byte LowNibble(byte val)
        {
            return (byte)(val & 0b00001111);
        }
        /// <summary>
        /// These headers line up with ToColumnData: the two Reserved columns are written as empty
        /// values, so the headers hold 18 names for 18 values.
        /// </summary>
        public override string ToColumnHeaders()
        {
            // The Input1Channel column carries the InputChannel value.
            var ret = new List<string>
            {
                "TimeStamp",
                "Description",
                "Units",                
                 "DataType",
                "Function",
                "NumeratorChannel",
                "DenominatorChannel",
                "Input1Channel",
                "GHIChannel",
                "DIFChannel",
                "Reserved1",
                "Reserved2",
                "DataPointPeriodSec",
                "SampleRateMs",
                "StatisticalDataEnabled",
                "RawSamplesEnabled",
                "Rate.DataType",
                "Channel"
            };
            return String.Join(Constants.FILE_COLUMN_SEPARATOR, ret.ToArray());
        }

        public override string ToColumnData()
        {
            // The channel values come from the Function-dependent properties, so inactive ones
            // print 0. Description and Units are inserted as decoded, with no quoting.
            var ret = new List<string>
            {
                TimeStamp.ToString(Constants.DATETIME_FORMAT_FILE),
                Description,
                Units,
                DataType.ToString(),
                Function.ToString(),
                NumeratorChannel.ToString(),
                DenominatorChannel.ToString(),
                InputChannel.ToString(),
                GHIChannel.ToString(),
                DIFChannel.ToString(),
                "",
                "",
                Rate.DataPointPeriodSec.ToString(),
                Rate.SampleRateMs.ToString(),
                Rate.StatisticalDataEnabled.ToString(),
                Rate.RawSamplesEnabled.ToString(),
                Rate.DataType.ToString(),
                Channel.ToString()
            };
            return String.Join(Constants.FILE_COLUMN_SEPARATOR, ret.ToArray());
        }

        /// <summary>
        /// FromBytes passes this to ByteLength to size the record it slices.
        /// </summary>
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get
            {
                return DataPoint.DATAPOINTTYPES.DailyCalculatedChannel;
            }
        }

    }
}
