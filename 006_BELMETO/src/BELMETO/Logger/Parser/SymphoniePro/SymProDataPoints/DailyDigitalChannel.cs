using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using static Belmeto.Logger.Parser.SymphoniePro.RawFileReader;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Contains the settings for a daily digital channel.
    /// </summary>
    [Serializable]
    public class DailyDigitalChannel : DataPoint, IBaseElement<DailyDigitalChannel.DataPointStructure>
    {
        /// <summary>
        /// Starts with both nested structs allocated so the Set...Structure methods and ToBytes can
        /// write into them before any bytes have been parsed.
        /// </summary>
        private DataPointStructure _elementStructure = new DataPointStructure { Desc = new DataPointStructure.ChannelDescriptorsStructure(), Rate = new DataPointStructure.ChannelRatesStructure() };
        private DateTime _timeStamp;

        /// <summary>
        /// Puts the data elements in their default state.
        /// </summary>
        public DailyDigitalChannel()
        {
            Rate = new ChannelRates();
            Desc = new DigitalChannelDescriptors();
            // The arrays are sized to match the marshalled SizeConst of 20 and 15.
            // Structure-to-bytes marshalling needs arrays of exactly that length in these fields.
            _elementStructure.Desc.Sensor = new DataPointStructure.SensorDescriptorStructure
            {
                Description = new byte[20],
                SerialNum = new byte[15]
            };
        }

        /// <summary>
        /// The structure of the data point.
        /// </summary>
        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        ///<summary>
        /// The time this element was logged.
        ///</summary>
        public override DateTime TimeStamp
        {
            get { return _timeStamp; }

            // Drops any fraction of a second, so two timestamps that differ only below one second
            // compare equal after assignment.
            set { _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second); }
        }

        internal ChannelRates GetChannelRates()
        {
            var rates = new ChannelRates();
            rates.DataPointPeriodSec = _elementStructure.Rate.DataPointPeriodSec;
            rates.SampleRateMs = _elementStructure.Rate.SampleRateMs;
            rates.StatisticalDataEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 7);
            rates.RawSamplesEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 6);
            // Takes the two-bit data type field from bits 2 and 3 of Flags, the bits that
            // SetChannelRatesStructure clears with mask 0xC3 and then refills.
            rates.DataType = (SVDataType)Conversion.BitPackToUInt(new[] { _elementStructure.Rate.Flags }, 0, 2, 4);

            return rates;
        }

        internal void SetChannelRatesStructure()
        {
            _elementStructure.Rate.DataPointPeriodSec = Rate.DataPointPeriodSec;
            _elementStructure.Rate.SampleRateMs = Rate.SampleRateMs;
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 7, Rate.StatisticalDataEnabled);
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 6, Rate.RawSamplesEnabled);
            // Clears bits 2 to 5 but keeps bits 7 and 6, which were just set. A data type value
            // above 3 would spill into bits 4 and 5 after the shift.
            _elementStructure.Rate.Flags &= 0xC3; // 1100 0011
            // Shifts the data type into bits 2 and 3. For example, type 2 becomes 0x08.
            _elementStructure.Rate.Flags |= (byte)((int)Rate.DataType << 2);
        }

        internal SensorDescriptor GetChannelDescriptors()
        {
            var desc = new SensorDescriptor();
            desc.Bearing = ConvertToNullableValue(_elementStructure.Desc.Sensor.Bearing);
            desc.Height = ConvertToNullableValue(_elementStructure.Desc.Sensor.Height);
            // Slope and offset are stored as 32-bit floats and are widened here with the help of
            // the significant-figure conversion.
            desc.Offset = Conversion.SingleToDoubleWithSigFigs(_elementStructure.Desc.Sensor.Offset);
            desc.Slope = Conversion.SingleToDoubleWithSigFigs(_elementStructure.Desc.Sensor.Slope);
            desc.Description = StructureConverters.BytesToString(_elementStructure.Desc.Sensor.Description);
            desc.SerialNum = StructureConverters.BytesToString(_elementStructure.Desc.Sensor.SerialNum);

            return desc;
        }

        internal void SetChannelDescriptorsStructure()
        {
            _elementStructure.Desc.Sensor.Bearing = ConvertFromNullableValue(Desc.Sensor.Bearing);
            _elementStructure.Desc.Sensor.Height = ConvertFromNullableValue(Desc.Sensor.Height);
            // Narrowing to float loses precision, so values written and read back may differ
            // slightly from the doubles that were set.
            _elementStructure.Desc.Sensor.Offset = (float)Desc.Sensor.Offset;
            _elementStructure.Desc.Sensor.Slope = (float)Desc.Sensor.Slope;
            // Pads or cuts the text to the fixed 20-byte field that the marshalled layout expects.
            _elementStructure.Desc.Sensor.Description = StructureConverters.StringToBytes(Desc.Sensor.Description, 20);
            _elementStructure.Desc.Sensor.SerialNum = StructureConverters.StringToBytes(Desc.Sensor.SerialNum, 15);
        }

        ///<summary>
        /// Describes the channel rates
        ///</summary>
        public ChannelRates Rate { get; set; }

        ///<summary>
        /// Digital channel descriptors.
        ///</summary>
        public DigitalChannelDescriptors Desc { get; set; }

        /// <summary>
        /// The digital channel number.  SymphoniePro Connect numbers the channels from 1
        /// </summary>
        public byte Channel
        {
            // The raw byte is zero-based and the public value is one-based. Setting 0 wraps to 255
            // in the byte.
            get { return (byte)(_elementStructure.Channel + 1); }
            // Assigning 0 underflows the byte arithmetic, so the stored value becomes 255.
            set { _elementStructure.Channel = (byte)(value - 1); }
        }

        internal byte Unused { get; set; }

        /// <summary>
        /// Set this to true if you have daily digital channel elements with an extra undocumented byte.
        /// </summary>
        public bool IsExtendedDailyChannel { get; set; } = false;

        /// <summary>
        /// Provide the structure for the digital channel data point.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// Contains the structure information for digital channel element.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct ChannelDescriptorsStructure
            {
                public SensorDescriptorStructure Sensor;
            }

            /// <summary>
            /// The field order and Pack = 1 define the on-disk byte layout. Reordering or resizing
            /// any field moves every later field.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct SensorDescriptorStructure
            {
                public ushort Height;
                public ushort Bearing;
                public float Slope;
                public float Offset;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
                public byte[] Description;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
                public byte[] SerialNum;
            }

            /// <summary>
            /// Contains the structure information for digitial channel element.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct ChannelRatesStructure
            {
                public ushort DataPointPeriodSec;
                public ushort SampleRateMs;
                public byte Flags;
            }

            /// <summary>
            /// The first two bytes hold the CRC. ToBytes fills them in with the high byte first,
            /// after the rest of the record is packed.
            /// </summary>
            public ushort Crc;
            public byte ElementClassAndDataPointType;

            public ChannelDescriptorsStructure Desc;
            public ChannelRatesStructure Rate;
            public byte Channel;
        }

        protected static UInt16 ConvertFromNullableValue(double? val)
        {
            if (val != null)
            {
                // Stored in hundredths. For example, 12.34 is stored as 1234. The cast truncates,
                // and values of 655.35 or more fall outside the range or collide with the null
                // marker.
                var rawVal = val * 100;
                return (UInt16)rawVal;
            }
            // UInt16.MaxValue is the marker for "no value". ConvertToNullableValue turns it back
            // into null.
            return UInt16.MaxValue;
        }

        protected static double? ConvertToNullableValue(UInt16 val)
        {
            if (val == UInt16.MaxValue)
                return null;
            // Converts hundredths back to units. For example, 1234 becomes 12.34.
            return val / 100d;
        }

        ///<summary>
        /// Inflates the element from a byte array containing a valid element.  This will fill in the various elements of the element structure as it is parsed.
        ///</summary>
        ///<param name="bytes">A byte array containing a element.</param>
        ///<param name="pkg">A package indicating the start of the data block within the file.</param>
        ///<param name="Start">The starting position of the element within the file.</param>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int Start)
        {
            RawStart = (uint)Start;
            RawLength = (uint)ByteLength(DataPointType, pkg);
            // Returns false without changing the parsed fields when the buffer cannot hold a whole
            // record. RawStart and RawLength are still updated.
            if (Start + RawLength > bytes.Length)
            {
                return false;
            }

            // The record carries no timestamp of its own, so it takes the timestamp of its
            // enclosing package.
            TimeStamp = pkg.TimeStamp;

            var structData = bytes.Skip(Start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(structData);

            // The flag must be set before parsing. The extra byte sits after the standard length
            // and is not part of the marshalled struct.
            if (IsExtendedDailyChannel)
            {
                //there is an undocumented byte in some of the lognet modes
                RawLength += 1;
                Unused = bytes[Start + 56];
            }
            // The public Rate and Desc are rebuilt from the raw struct so they reflect the bytes
            // that were just parsed.
            Rate = GetChannelRates();
            Desc.Sensor = GetChannelDescriptors();

            return true;
        }

        public override byte[] ToBytes()
        {
            var elementClassAndType = new ElementClassAndTypeByte(ElementClass.ExtendedElement, (byte)DATAPOINTTYPES.DailySVDigitalChannel);
            _elementStructure.ElementClassAndDataPointType = elementClassAndType.ByteValue;
            // The public properties are copied into the struct first, so edits to Rate and Desc
            // are what get serialized.
            SetChannelRatesStructure();
            SetChannelDescriptorsStructure();
            var bytes = StructureConverters.StructureToBytes(ElementStructure);
            //there is an undocumented byte in some of the lognet modes
            if (IsExtendedDailyChannel)
            {
                // The extra byte is appended before the CRC is computed, so the checksum also
                // covers that byte.
                Array.Resize(ref bytes, bytes.Length + 1);
                bytes[bytes.Length - 1] = Unused;
            }
            // The CRC covers everything from byte 2 to the end, which excludes the CRC field
            // itself.
            var newCRC = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1));
            // The bytes are swapped from the BitConverter order, so the CRC is stored with the
            // high byte first.
            bytes[0] = newCRC[1];
            bytes[1] = newCRC[0];

            return bytes;
        }

        ///<summary>
        ///Returns a string of XML that represents this element
        ///</summary>
        public override string ToXML(int Indent)
        {
            var retval = new StringBuilder();

            retval.Append(XMLSimple.XMLOpen("DailyDigitalChannel", Indent));
            retval.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("G")));

            retval.Append(XMLSimple.XMLOpen("Desc", Indent + 1));
            {
                retval.Append(XMLSimple.XMLOpen("Sensor", Indent + 2));
                {
                    // The XML and column output are built from the raw struct, not from the Rate
                    // and Desc properties. Edits that have not yet gone through ToBytes do not
                    // appear here.
                    var desc = GetChannelDescriptors();
                    retval.Append(XMLSimple.XMLTag("Height", Indent + 3, desc.Height.ToString()));
                    retval.Append(XMLSimple.XMLTag("Bearing", Indent + 3, desc.Bearing.ToString()));
                    retval.Append(XMLSimple.XMLTag("Slope", Indent + 3, desc.Slope.ToString()));
                    retval.Append(XMLSimple.XMLTag("Offset", Indent + 3, desc.Offset.ToString()));
                    retval.Append(XMLSimple.XMLTag("Description", Indent + 3, desc.Description.ToString()));
                    retval.Append(XMLSimple.XMLTag("SerialNum", Indent + 3, desc.SerialNum.ToString()));
                }
                retval.Append(XMLSimple.XMLClose("Sensor", Indent + 2));
            }
            retval.Append(XMLSimple.XMLClose("Desc", Indent + 1));

            retval.Append(XMLSimple.XMLOpen("Rate", Indent + 1));
            {
                var rate = GetChannelRates();
                retval.Append(XMLSimple.XMLTag("DataPointPeriodSec", Indent + 2, rate.DataPointPeriodSec.ToString()));
                retval.Append(XMLSimple.XMLTag("SampleRateMs", Indent + 2, rate.SampleRateMs.ToString()));
                retval.Append(XMLSimple.XMLTag("StatisticalDataEnabled", Indent + 2, rate.StatisticalDataEnabled.ToString()));
                retval.Append(XMLSimple.XMLTag("RawSamplesEnabled", Indent + 2, rate.RawSamplesEnabled.ToString()));
                retval.Append(XMLSimple.XMLTag("DataType", Indent + 2, rate.DataType.ToString()));
            }
            retval.Append(XMLSimple.XMLClose("Rate", Indent + 1));

            retval.Append(XMLSimple.XMLTag("Channel", Indent + 1, Channel.ToString()));

            retval.Append(XMLSimple.XMLClose("DailyDigitalChannel", Indent));

            return retval.ToString();
        }

        ///<summary>
        ///Returns a string containing a comma seperated list of the various elements of the data within this element, but not their values.
        ///</summary>
        public override string ToColumnHeaders()
        {
            return "TimeStamp,Height,Bearing,Slope,Offset,Description,SerialNum,DataPointPeriodSec,SampleRateMs,StatisticalDataEnabled,RawSamplesEnabled,DataType,Channel";
        }

        ///<summary>
        ///Returns a string containing the values for each element in their related columns, omitting any Array variables.  Separated by commas.
        ///</summary>
        public override string ToColumnData()
        {
            var desc = GetChannelDescriptors();
            var rate = GetChannelRates();
            // The timestamp uses a fixed month/day format for the CSV. The XML uses the
            // culture-dependent "G" format instead.
            return TimeStamp.ToString("MM/dd/yyyy HH:mm:ss") +
                   "," + desc.Height?.ToString(CultureInfo.InvariantCulture) +
                   "," + desc.Bearing?.ToString(CultureInfo.InvariantCulture) +
                   "," + desc.Slope.ToString(CultureInfo.InvariantCulture) +
                   "," + desc.Offset.ToString(CultureInfo.InvariantCulture) +
                   "," + desc.Description +
                   "," + desc.SerialNum +
                   "," + rate.DataPointPeriodSec +
                   "," + rate.SampleRateMs +
                   "," + rate.StatisticalDataEnabled +
                   "," + rate.RawSamplesEnabled +
                   "," + rate.DataType +
                   "," + Channel;
        }

        ///<summary>
        /// Returns the Data Point Type of this element.
        ///</summary>
        public override DATAPOINTTYPES DataPointType => DATAPOINTTYPES.DailySVDigitalChannel;
    }
}
