/*
 * Represents a totalizer reading as a 10-byte record: a 2-byte CRC, a byte holding element class
 * and data point type, a 4-byte time in seconds after EpochTime, and 3 packed bytes carrying a
 * 20-bit count and a 4-bit channel. FromBytes copies the record out of a package buffer and
 * marshals it; the properties read and write the packed fields in place, and ToBytes marshals it
 * back and fills in the CRC.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.SymProCommon;
using static System.BitConverter;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class TotalizerDataPoint : SVChannel, IBaseElement<TotalizerDataPoint.DataPointStructure>
    {
        private DataPointStructure _elementStructure;

        internal const int BitPackedArraySize = 3;

        public TotalizerDataPoint()
        {
            // PackedBytes is allocated at its marshalled size, and the type byte is set so a new
            // point serialises as a totalizer.
            _elementStructure = new DataPointStructure
            {
                PackedBytes = new byte[BitPackedArraySize],
                ElementClassAndDataPointType = new ElementClassAndTypeByte(
                    RawFileReader.ElementClass.DataPointElement,
                    DATAPOINTTYPES.SVTotalizer).ByteValue
            };
        }

        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        public override byte[] ToBytes()
        {
            var bytes = StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);

            // The CRC covers the bytes after the two CRC bytes, so whatever the structure's Crc
            // field held is overwritten here.
            var crcCalc = CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1);

            var crcBytes = GetBytes(crcCalc);

            // BitConverter returns machine byte order; swapping puts the high byte first on a
            // little-endian machine.
            bytes[0] = crcBytes[1];
            bytes[1] = crcBytes[0];

            return bytes;
        }

        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();

            sb.Append(XMLSimple.XMLOpen("totalizer", Indent));
            sb.Append(XMLSimple.XMLTag("timestamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
            sb.Append(XMLSimple.XMLTag("channel", Indent + 1, Channel.ToString()));
            sb.Append(XMLSimple.XMLTag("count", Indent + 1, Counts.ToString()));
            sb.Append(XMLSimple.XMLClose("totalizer", Indent));

            return sb.ToString();
        }

        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint) start;

            RawLength = (uint) ByteLength(DataPointType, pkg);

            // A record that would run past the end of the buffer is rejected; by then only
            // RawStart and RawLength have been changed.
            if (start + RawLength > bytes.Length) // size issue
                return false;

            var bits = bytes.Skip(start).Take((int) RawLength).ToArray();

            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(bits);

            // Copies the decoded channel into the base class's Channel so code working through
            // SVChannel sees it.
            base.Channel = Channel;

            return true;
        }

        public uint Counts
        {
            // Bits 0 to 19 hold the count, so values range from 0 to 1,048,575.
            get { return (uint) Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 0, 20); }
            set { Conversion.UIntToBitPack(value, _elementStructure.PackedBytes, 0, 0, 20); }
        }

        public byte Channel
        {
            get
            {
                // Bits 20 to 23 hold the channel minus one, e.g. raw 0 is channel 1 and raw 15 is
                // channel 16.
                return (byte) (Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 20, 4) + 1);
            }
            set
            {
                base.Channel = value;

                Conversion.UIntToBitPack((byte) (value - 1), _elementStructure.PackedBytes, 0, 20, 4);
            }
        }

        public override DateTime TimeStamp
        {
            get { return EpochTime.AddSeconds(_elementStructure.TimeStamp); }
            // The cast drops fractional seconds.
            set { _elementStructure.TimeStamp = (uint) (value - EpochTime).TotalSeconds; }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public ushort Crc;
            public byte ElementClassAndDataPointType;
            public uint TimeStamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BitPackedArraySize)] public byte[] PackedBytes;
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,Channel,Counts";
        }

        public override string ToColumnData()
        {
            return (TimeStamp.ToString("MM/dd/yyyy HH:mm")) +
                   "," + Channel.ToString() + // 1-16
                   "," + Counts; 
        }

        public override DATAPOINTTYPES DataPointType
        {
            get { return DATAPOINTTYPES.SVTotalizer; }
        }

    }
}
