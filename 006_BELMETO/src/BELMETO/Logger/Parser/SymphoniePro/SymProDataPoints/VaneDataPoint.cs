/*
 * Represents a wind vane reading as a 14-byte record: CRC, element class and type byte, a time in
 * seconds after EpochTime, average and gust direction in hundredths, and 3 packed bytes carrying
 * the standard deviation and channel. FromBytes slices the record from a package buffer and
 * marshals it, the properties scale the stored integers, and ToBytes marshals it back with a
 * freshly computed CRC.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.SymProCommon;
using static System.BitConverter;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class VaneDataPoint : SVChannel, IBaseElement<VaneDataPoint.DataPointStructure>
    {
        private DataPointStructure _elementStructure;

        internal const int BitPackedArraySize = 3;

        public VaneDataPoint()
        {
            // SdAndChannel is created at its marshalled size and the type byte is set so a new
            // point serialises as a vane.
            _elementStructure = new DataPointStructure
            {
                SdAndChannel = new byte[BitPackedArraySize],
                ElementClassAndDataPointType = new ElementClassAndTypeByte(
                    RawFileReader.ElementClass.DataPointElement,
                    DATAPOINTTYPES.SVVane).ByteValue
            };
        }

        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
        }

        public double Average
        {
            // Stored in hundredths: a raw 12345 reads as 123.45, and writing 123.456 stores 12346.
            get { return _elementStructure.Average / 100d; }
            set { _elementStructure.Average = (ushort) Math.Round(value*100); }
        }

        public double GustDir
        {
            get { return _elementStructure.GustDir / 100d; }
            set { _elementStructure.GustDir = (ushort) Math.Round(value*100); }
        }

        public double SD
        {
            // The low 15 bits of SdAndChannel hold SD in hundredths, so the largest value is
            // 327.67.
            get { return Conversion.BitPackToUInt(_elementStructure.SdAndChannel, 0, 0, 15) / 100d; }
            set { Conversion.UIntToBitPack((ushort) Math.Round(value*100), _elementStructure.SdAndChannel, 0, 0, 15); }
        }

        public byte Channel
        {
            get { return GetChannelFromSdAndChannelBytes(_elementStructure.SdAndChannel); }
            set
            {
                base.Channel = value;

                // All three packed bytes are rebuilt from the new channel and the current SD,
                // which is read before the copy, so setting the channel keeps SD.
                GetSdAndChannelBytes(base.Channel, SD*100).CopyTo(_elementStructure.SdAndChannel, 0);
            }
        }


        public override DateTime TimeStamp
        {
            get { return EpochTime.AddSeconds(_elementStructure.TimeStamp); }
            // Fractional seconds are dropped by the cast.
            set { _elementStructure.TimeStamp = (uint) (value - EpochTime).TotalSeconds; }
        }


        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint) start;

            RawLength = (uint) ByteLength(DataPointType, pkg);

            // A record that would run past the end of the buffer is rejected; only RawStart and
            // RawLength have been set by then.
            if (start + RawLength > bytes.Length) // size issue
                return false;

            var bits = bytes.Skip(start).Take((int) RawLength).ToArray();

            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(bits);

            // Copies the decoded channel into the base class's Channel so code using SVChannel
            // sees it.
            base.Channel = Channel;

            return true;
        }

        public override byte[] ToBytes()
        {
            var bytes = StructureConverters.StructureToBytes(ElementStructure);

            // The CRC covers everything after the two CRC bytes and is written high byte first on
            // a little-endian machine, replacing the structure's Crc value.
            var crcCalc = CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1);

            var crcBytes = GetBytes(crcCalc);

            bytes[0] = crcBytes[1];
            bytes[1] = crcBytes[0];

            return bytes;
        }

        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();

            sb.Append(XMLSimple.XMLOpen("vane", Indent));
            sb.Append(XMLSimple.XMLTag("timestamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
            sb.Append(XMLSimple.XMLTag("channel", Indent + 1, Channel.ToString()));
            sb.Append(XMLSimple.XMLTag("avg", Indent + 1, Average.ToString()));
            sb.Append(XMLSimple.XMLTag("sd", Indent + 1, SD.ToString()));
            sb.Append(XMLSimple.XMLTag("gust_direction", Indent + 1, GustDir.ToString()));
            sb.Append(XMLSimple.XMLClose("vane", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,Channel,Average,SD,GustDir";
        }

        public override string ToColumnData()
        {
            // Numbers use the invariant culture so the column text has a dot decimal separator,
            // whereas ToXML formats with the current culture.
            return (TimeStamp.ToString("MM/dd/yyyy HH:mm")) +
                   "," + Channel.ToString() +
                   "," + Average.ToString(CultureInfo.InvariantCulture) +
                   "," + SD.ToString(CultureInfo.InvariantCulture) +
                   "," + GustDir.ToString(CultureInfo.InvariantCulture);
        }

        public override DATAPOINTTYPES DataPointType
        {
            get { return DATAPOINTTYPES.SVVane; }
        }


        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public ushort Crc;
            public byte ElementClassAndDataPointType;
            public uint TimeStamp;
            public ushort Average;
            public ushort GustDir;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BitPackedArraySize)] public byte[] SdAndChannel;
        }
    }
}
