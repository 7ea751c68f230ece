/*
 * Maps a serial totalizer record between its 11-byte packed form and typed properties. FromBytes
 * marshals the record into DataPointStructure, whose three PackedBytes hold a 20-bit count and a
 * 4-bit channel index side by side, then copies the decoded channel into the base SVChannel.
 * Counts and Channel pack and unpack those bits through Conversion helpers, ToBytes writes the
 * record back with a CRC in its first two bytes, and the output methods render timestamp, channel
 * and count.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Linq;
using System.Security;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class SerialTotalizerDataPoint : SVChannel, IBaseElement<SerialTotalizerDataPoint.DataPointStructure>
    {
        /// <summary>
        /// Pack = 1 leaves no padding, giving 2 + 1 + 4 + 3 + 1 = 11 bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public UInt16 Crc;
            public byte   ElementClassAndDataPointType;

            public uint     TimeStamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BitPackedArraySize)]
            public byte[]   PackedBytes;
            public byte     Group;
        };
        private DataPointStructure _elementStructure;
        /// <summary>
        /// Three bytes give 24 bits: 20 for Counts and 4 for the channel index.
        /// </summary>
        internal const int BitPackedArraySize = 3;

        public SerialTotalizerDataPoint()
        {
            // Allocates PackedBytes up front, because a default struct holds a null array that the
            // bit writers in Counts and Channel would otherwise receive.
            _elementStructure = new DataPointStructure()
                {
                    PackedBytes = new byte[BitPackedArraySize],
                    ElementClassAndDataPointType = new ElementClassAndTypeByte(
                                                   RawFileReader.ElementClass.DataPointElement,
                                                   DataPoint.DATAPOINTTYPES.SVSerialTotalizer).ByteValue
                };
        }

        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        public override byte[] ToBytes()
        {
            byte[] buf = StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);
            // CRC over the bytes after the two-byte Crc slot, written high byte first into bytes 0
            // and 1.
            byte[] cs  = System.BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(buf, 2, buf.Length - 1));
            buf[0] = cs[1];
            buf[1] = cs[0];
            return buf;
        }

        public override string ToXML(int Indent)
        {
            StringBuilder rc = new StringBuilder();
            rc.Append(XMLSimple.XMLOpen("SerialTotalizerChannel", Indent));
            rc.Append(XMLSimple.XMLTag("Timestamp",   Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            rc.Append(XMLSimple.XMLTag("Number",      Indent + 1, Channel.ToString()));
            rc.Append(XMLSimple.XMLTag("Counts",      Indent + 1, Counts.ToString()));
            rc.Append(XMLSimple.XMLClose("SerialTotalizerChannel", Indent));
            return rc.ToString();
        }

        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint)start;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, pkg);

            if (start + (int)RawLength > bytes.Length)
            {
                return false;
            }

            byte[] elementBytes = bytes.Skip(start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(elementBytes);
            // Reads the channel through this class's getter, which decodes Group and the packed
            // index, and assigns it to the base Channel so code working through SVChannel sees the
            // same number.
            base.Channel = Channel;
            return true;
        }

        /// <summary>
        /// Bits 0 to 19 of PackedBytes, holding counts up to 1,048,575.
        /// </summary>
        public uint Counts
        {
            get
            {
                return (uint)Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 0, 20);
            }
            set
            {
                Conversion.UIntToBitPack(value, _elementStructure.PackedBytes, 0, 0, 20);
                return;
            }
        }

        public byte Group
        {
            get
            {
                return _elementStructure.Group;
            }
            set
            {
                _elementStructure.Group = value;
            }
        }

        /// <summary>
        /// Hides the base Channel: the setter updates the base value, then splits the number into a
        /// group, stored in Group, and an index written into bits 20 to 23.
        /// </summary>
        public byte Channel
        {
            set
            {
                base.Channel = value;

                ChannelGroup g;
                byte i;
                SVChannel.ConvertToChannelGroupAndChannelIndex(value, out g, out i);
                Group = (byte)g;
                Conversion.UIntToBitPack(i, _elementStructure.PackedBytes, 0, 20, 4);
            }
            get
            {
                byte g = _elementStructure.Group;
                // The stored index reads back plus one, so a packed 3 gives n = 4, which
                // GetAnalogOrSerialChannelNumber combines with group g.
                byte n = (byte)(Conversion.BitPackToUInt(_elementStructure.PackedBytes, 0, 20, 4) + 1);
                return GetAnalogOrSerialChannelNumber((ChannelGroup)g, n);
            }
        }

        // IDataPoint properties
        public override DateTime TimeStamp
        {
            get
            {
                return EpochTime.AddSeconds(_elementStructure.TimeStamp);
            }
            set
            {
                _elementStructure.TimeStamp = (uint)(value - EpochTime).TotalSeconds;
            }
        }

        public override string ToColumnHeaders()
        {
            return "Timestamp,Number,Counts";
        }

        public override string ToColumnData()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + Channel.ToString() + "," + Counts.ToString();
        }

        public override DATAPOINTTYPES DataPointType
        {
            get 
            { 
                return DATAPOINTTYPES.SVSerialTotalizer; 
            }
        }
    }
}
