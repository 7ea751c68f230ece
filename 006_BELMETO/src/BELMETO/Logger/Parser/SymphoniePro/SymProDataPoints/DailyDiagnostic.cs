/*
 * Maps one daily diagnostic record between a byte buffer and typed properties for XML and column
 * output. The record is an eight-byte packed structure holding a CRC, a class and type byte, the
 * period, the sample rate and a flag byte. Every property reads or writes the structure directly,
 * so unlike DailyCalculatedChannel nothing has to be synchronised before ToBytes marshals it. The
 * constructor stamps the class and type byte once; FromBytes and the ElementStructure setter
 * replace it with whatever they carry, and ToBytes only fills the CRC.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class DailyDiagnostic : DataPoint, IBaseElement<DailyDiagnostic.DataPointStructure>
    {
        /// <summary>
        /// This is a struct value, so ElementStructure returns a copy, and changes to that copy are
        /// seen here only once it is assigned back.
        /// </summary>
        private DataPointStructure _elementStructure;
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// Holds zero or the value FromBytes read, until ToBytes overwrites these two bytes.
            /// </summary>
            public ushort Crc;
            public byte ElementClassAndDataPointType;   //Daily | Diagnostic

            /// <summary>
            /// Data Point Period in seconds
            /// 0 = 30 seconds
            ///1 = 1 minute <br />
            /// 2 = 5 minutes <br />
            /// 3 = 10 minutes <br />
            /// 4 = 30 minutes <br />
            /// 5 = 1 hour <br />
            /// </summary>
            public ushort DataPointPeriodSec;
            /// <summary>
            /// Sample Rate in milliseconds
            /// </summary>
            public ushort SampleRateMs;
            /// <summary>
            /// 7: StatisticalDataEnabled
            /// 6: RawSamplesEnabled
            /// 5-2: DataType
            /// 1-0: Reserved
            /// </summary>
            public byte Flags;
        }

        public DailyDiagnostic()
        {
            _elementStructure = new DataPointStructure();
            // ToBytes does not set this byte, so a new instance gets its class and type only here.
            _elementStructure.ElementClassAndDataPointType = new ElementClassAndTypeByte(RawFileReader.ElementClass.ExtendedElement, DataPoint.DATAPOINTTYPES.DailyDiagnostic).ByteValue;
        }
        
        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }
        private DateTime _timeStamp;
        public override DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }
            set
            {
                // Dropping the sub-second part means 08:15:30.900 is stored as 08:15:30.
                _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
            }
        }

        /// <summary>
        /// Data Point Period in seconds
        /// 0 = 30 seconds<br />
        ///1 = 1 minute<br />
        /// 2 = 5 minutes<br />
        /// 3 = 10 minutes<br />
        /// 4 = 30 minutes<br />
        /// 5 = 1 hour
        /// </summary>
        public UInt16 DataPointPeriodSec
        {
            get
            {
                return _elementStructure.DataPointPeriodSec;
            }
            set
            {
                _elementStructure.DataPointPeriodSec = value;
            }
        }
        public UInt16 SampleRateMs
        {
            get
            {
                return _elementStructure.SampleRateMs;
            }
            set
            {
                _elementStructure.SampleRateMs = value;
            }
        }
        /// <summary>
        /// StatisticalDataEnabled uses bit 7 and RawSamplesEnabled uses bit 6 of Flags, read with
        /// IsBitSet and written with UpdateBit on the current byte.
        /// </summary>
        public Boolean StatisticalDataEnabled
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
        public Boolean RawSamplesEnabled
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
        public SVDataType DataType
        {
            get
            {
                return (SVDataType)Conversion.BitPackToUInt(new byte[] { _elementStructure.Flags }, 0, 2, 4);
            }
            // Clears bits 5-2, keeping both booleans and the reserved bits 1-0, then ORs in the
            // shifted value, so 3 gives 0b00001100. A value above 15 spills into bits 6 and 7.
            set
            {
                _elementStructure.Flags &= 0b11000011;
                _elementStructure.Flags |= (byte)((int)value << 2);
            }
        }
        /// <summary>
        /// The rate fields are grouped under a Rate element even though the structure stores them
        /// flat.
        /// </summary>
        override public string ToXML(int Indent)
        {
            var ret = new StringBuilder();
            ret.Append(XMLSimple.XMLOpen("DailyDiagnostic", Indent));
            ret.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString(Constants.DATETIME_FORMAT_LOG)));
            ret.Append(XMLSimple.XMLOpen("Rate", Indent + 1));
            ret.Append(XMLSimple.XMLTag(nameof(DataPointPeriodSec), Indent + 2, DataPointPeriodSec.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(SampleRateMs), Indent + 2, SampleRateMs.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(StatisticalDataEnabled), Indent + 2, StatisticalDataEnabled.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(RawSamplesEnabled), Indent + 2, RawSamplesEnabled.ToString()));
            ret.Append(XMLSimple.XMLTag(nameof(DataType), Indent + 2, DataType.ToString()));
            ret.Append(XMLSimple.XMLClose("Rate", Indent + 1));
            ret.Append(XMLSimple.XMLClose("DailyDiagnostic", Indent));
            return ret.ToString();
        }

        public override string ToColumnHeaders()
        {
            // The header names are joined with literal commas, while ToColumnData joins its values
            // with FILE_COLUMN_SEPARATOR, in the same field order.
            return "TimeStamp,DataPointPeriodSec,SampleRateMs,StatisticalDataEnabled,RawSamplesEnabled,DataType";
        }
        public override string ToColumnData()
        {
            return TimeStamp.ToString(Constants.DATETIME_FORMAT_FILE) + Constants.FILE_COLUMN_SEPARATOR +
                DataPointPeriodSec.ToString() + Constants.FILE_COLUMN_SEPARATOR +
                SampleRateMs.ToString() + Constants.FILE_COLUMN_SEPARATOR +
                StatisticalDataEnabled.ToString() + Constants.FILE_COLUMN_SEPARATOR +
                RawSamplesEnabled.ToString() + Constants.FILE_COLUMN_SEPARATOR +
                DataType.ToString();
        }

        /// <summary>
        /// TimeStamp, RawStart and RawLength are all set before the bounds check. On a false return
        /// they are already updated, while the structure keeps its earlier content.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int Start)
        {
            TimeStamp = pkg.TimeStamp;
            RawStart = (uint)Start;
            RawLength = (uint)ByteLength(DataPointType, pkg);
            if (Start + RawLength > bytes.Length)
                return false;

            var daily = bytes.Skip(Start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(daily);
            return true;
        }

        public override byte[] ToBytes()
        {
            // The CRC is taken starting at offset 2, past the two bytes it fills. It is stored
            // with BitConverter's second byte first, so on a little-endian machine the high byte
            // sits at offset 0.
            var ret = StructureConverters.StructureToBytes(ElementStructure);
            var crc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(ret, 2, ret.Length - 1));
            ret[0] = crc[1];
            ret[1] = crc[0];
            return ret;
        }

        /// <summary>
        /// FromBytes passes this to ByteLength to size the slice it reads.
        /// </summary>
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get
            {
                return DataPoint.DATAPOINTTYPES.DailyDiagnostic;
            }
        }

    }
}
