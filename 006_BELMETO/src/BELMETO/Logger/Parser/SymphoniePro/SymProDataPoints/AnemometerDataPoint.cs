/*
 * Represents one anemometer statistics record as a fixed 20-byte structure and converts it to and
 * from raw bytes, XML and tab-separated text. The structure holds a CRC, a class-and-type byte, a
 * seconds timestamp and 13 bit-packed bytes. Each property reads or writes its own bit range there
 * at a fixed decimal scale. FromBytes fills the structure and syncs the inherited Channel, and
 * ToBytes marshals it back with a fresh CRC.
 */
using System;
using System.Linq;
using System.Text;
using Belmeto.SymProCommon;
using System.Runtime.InteropServices;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// 20 bytes total
    /// </summary>    
    [System.Serializable()]
    public class AnemometerDataPoint : SVChannel, IBaseElement<AnemometerDataPoint.DataPointStructure>
    {
        private AnemometerDataPoint.DataPointStructure _elementStructure;
        /// <summary>
        /// The 13 bytes give 104 bits, of which 101 are used: Average 0–21, Minimum 22–39, Maximum
        /// 40–57, SD 58–78, Gust 79–96, Channel 97–100.
        /// </summary>
        internal const int BitPackedArraySize = 13;

        public AnemometerDataPoint()
        {
            _elementStructure = new AnemometerDataPoint.DataPointStructure()
            {
                PackedBytes = new byte[BitPackedArraySize],
                ElementClassAndDataPointType = new ElementClassAndTypeByte(RawFileReader.ElementClass.DataPointElement, DATAPOINTTYPES.SVAnemometer).ByteValue
            };
        }

        /// <summary>
        /// The struct is returned by value, but its PackedBytes array is shared, so changes made
        /// through the copy's array change this point.
        /// </summary>
        public DataPointStructure ElementStructure
        {
            get
            {
                return _elementStructure;
            }
            set
            {
                _elementStructure = value;
            }
        }

        public double Average
        {
            get
            {
                // Stored as thousandths in 22 bits, giving a range of 0 to 4194.303. Example:
                // setting 7.3456 stores Math.Round(7345.6) = 7346 and reads back 7.346. Math.Round
                // rounds halves to even.
                return Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 0, 22) / 1000.00;
            }
            set
            {
                Conversion.UIntToBitPack((uint)Math.Round(value * 1000.0), _elementStructure.PackedBytes, 0, 0, 22);
            }
        }

        public double Minimum
        {
            get
            {
                // Stored as hundredths in 18 bits, giving a range of 0 to 2621.43. Maximum and
                // Gust use the same scale and width.
                return Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 22, 18) / 100.00;
            }
            set
            {
                Conversion.UIntToBitPack((uint)Math.Round(value * 100.0), _elementStructure.PackedBytes, 0, 22, 18);
                
            }
        }

        public double Maximum
        {
            get
            {
                return Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 40, 18) / 100.00;
            }
            set
            {
                Conversion.UIntToBitPack((uint)Math.Round(value * 100.0), _elementStructure.PackedBytes, 0, 40, 18);
                
            }
        }

        public double SD
        {
            get
            {
                // Stored as thousandths in 21 bits, giving a range of 0 to 2097.151.
                return Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 58, 21) / 1000.00;
            }
            set
            {
                Conversion.UIntToBitPack((uint)Math.Round(value * 1000.0), _elementStructure.PackedBytes, 0, 58, 21);
                
            }
        }

        public double Gust
        {
            get
            {
                return Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 79, 18) / 100.00;
            }
            set
            {
                Conversion.UIntToBitPack((uint)Math.Round(value * 100.0), _elementStructure.PackedBytes, 0, 79, 18);
                
            }
        }

        /// <summary>
        /// Hides the inherited field. The 4-bit packed field holds channel minus 1, so channels 1
        /// to 16 fit. The setter also writes base.Channel so code treating this object as SVChannel
        /// sees the same number.
        /// </summary>
        public new byte Channel
        {
            get
            {
                return (byte)((byte)Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 97, 4) + 1);
            }
            set
            {
                base.Channel = value;
                Conversion.UIntToBitPack((byte)(value - 1), _elementStructure.PackedBytes, 0, 97, 4);
                
            }
        }

        public override DateTime TimeStamp
        {
            get
            {
                // Whole seconds after EpochTime. The setter drops fractional seconds through the
                // uint cast and does not convert the DateTime's Kind.
                return EpochTime.AddSeconds(_elementStructure.TimeStamp);
            }
            set
            {
                _elementStructure.TimeStamp = (uint)(value - new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }

        /// <summary>
        /// Returns false without parsing if this package's length for the type runs past the
        /// buffer. Otherwise it marshals exactly 20 bytes into the structure.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint)start;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, pkg);
            if (start + RawLength > bytes.Length)
            {
                return false;
            }

            byte[] classElementBytes = new byte[20];
            Array.Copy(bytes, start, classElementBytes, 0, 20);
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(classElementBytes);

            base.Channel = Channel;

            return true;
        }

        public override byte[] ToBytes()
        {
            // Whatever value the Crc field holds is ignored. The CRC is recalculated from offset 2
            // to the last byte and written into the first two bytes, high byte first on a
            // little-endian machine.
            var bytes = StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);
            var crcBytes = BitConverter.GetBytes(Belmeto.SymProCommon.CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1));
            bytes[0] = crcBytes[1];
            bytes[1] = crcBytes[0];
            return bytes;
        }


        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            // Fields are emitted in the same order as ToColumnHeaders and ToColumnData. TimeStamp
            // uses the round-trip "o" format, and numbers use the current culture.
            xml.Append(XMLSimple.XMLOpen(nameof(AnemometerDataPoint), Indent));
            xml.Append(XMLSimple.XMLTag(nameof(this.TimeStamp), Indent + 1, TimeStamp.ToString("o")));
            xml.Append(XMLSimple.XMLTag(nameof(this.Channel), Indent + 1, Channel.ToString()));
            xml.Append(XMLSimple.XMLTag(nameof(this.Average), Indent + 1, Average.ToString()));
            xml.Append(XMLSimple.XMLTag(nameof(this.SD), Indent + 1, SD.ToString()));
            xml.Append(XMLSimple.XMLTag(nameof(this.Minimum), Indent + 1, Minimum.ToString()));
            xml.Append(XMLSimple.XMLTag(nameof(this.Maximum), Indent + 1, Maximum.ToString()));
            xml.Append(XMLSimple.XMLTag(nameof(this.Gust), Indent + 1, Gust.ToString()));
            xml.Append(XMLSimple.XMLClose(nameof(AnemometerDataPoint), Indent));
            return xml.ToString();
        }


        public override string ToColumnHeaders()
        {
            return nameof(this.TimeStamp) + "\t" + nameof(this.Channel) + "\t" + nameof(this.Average) + "\t" +
                nameof(this.SD) + "\t" + nameof(this.Minimum) + "\t" + nameof(this.Maximum) + "\t" + nameof(this.Gust);
        }

        public override string ToColumnData()
        {
            return (TimeStamp.ToString("o") + "\t" + Channel.ToString() + "\t" +
                Average.ToString() + "\t" + SD.ToString() + "\t" + Minimum.ToString() + "\t" +
                Maximum.ToString() + "\t" + Gust.ToString());
        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.SVAnemometer; }
        }

        /// <summary>
        /// Structure for copying directly to raw byte output
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// Sequential layout with Pack = 1 leaves no padding, so 2 + 1 + 4 + 13 = 20 bytes, the
            /// size FromBytes copies and ToBytes produces.
            /// </summary>
            public UInt16 Crc;
            public byte ElementClassAndDataPointType;
            public UInt32 TimeStamp;
            //bit-packed variables
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = AnemometerDataPoint.BitPackedArraySize)]
            public byte[] PackedBytes;
        }
    }
}
