/*
 * Maps a simple channel record (a timestamp, an average in hundredths and a channel number in the
 * upper half of one byte) between its 10-byte packed form and typed properties. FromBytes marshals
 * the slice into DataPointStructure and copies the decoded channel to the base SVChannel. ToBytes
 * reverses this and adds a CRC, and ToXML and the column methods render timestamp, channel and
 * average.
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
    public class SimpleDataPoint : SVChannel, IBaseElement<SimpleDataPoint.DataPointStructure>
    {
        /// <summary>
        /// Pack = 1 leaves no padding, giving 2 + 1 + 4 + 2 + 1 = 10 bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public UInt16 Crc;
            public byte   ElementClassAndDataPointType;
            public uint   TimeStamp;
            public ushort Average;
            public byte   ByteWithChannelNumber;
        };
        private DataPointStructure _elementStructure;

        public SimpleDataPoint()
        {
            _elementStructure = new DataPointStructure()
                {
                    ElementClassAndDataPointType = new ElementClassAndTypeByte(
                                                   RawFileReader.ElementClass.DataPointElement,
                                                   DataPoint.DATAPOINTTYPES.SVSimple).ByteValue
                };
        }

        public DataPointStructure ElementStructure
        {
            get { return _elementStructure; }
            set { _elementStructure = value; }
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
            // Pushes the channel decoded from ByteWithChannelNumber into the base class so both
            // views agree.
            base.Channel = Channel;
            return true;
        }

        public override byte[] ToBytes()
        {
            byte[] buf = StructureConverters.StructureToBytes<DataPointStructure>(ElementStructure);
            // CRC over the bytes after the Crc slot, written high byte first into bytes 0 and 1.
            byte[] cs = System.BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(buf, 2, buf.Length - 1));
            buf[0] = cs[1];
            buf[1] = cs[0];
            return buf;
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

        // SimpleDataPoint properties
        public double Average
        {
            // Stored as a ushort of hundredths, so readable values run from 0 to 655.35; a raw
            // 1234 reads as 12.34.
            get
            {
                return _elementStructure.Average / 100.0;
            }
            // Math.Round rounds halves to the nearest even integer by default: 0.125 becomes 12.5,
            // which rounds to 12 and reads back as 0.12.
            set
            {
                _elementStructure.Average = (ushort)(Math.Round(value * 100.0));
            }
        }

        public byte Channel
        {
            get
            {
                // Only the upper four bits count, because dividing by 16 drops the lower nibble: a
                // raw 0x30 gives 3 + 1 + ANALOG_CHANNEL_OFFSET.
                return (byte)(_elementStructure.ByteWithChannelNumber / 16 + 1 + ANALOG_CHANNEL_OFFSET);
            }
            set
            {
                base.Channel = value;
                // Multiplying by 16 puts the channel minus 1 minus the offset into the upper
                // nibble and clears the lower one.
                _elementStructure.ByteWithChannelNumber = (byte)((value - 1 - ANALOG_CHANNEL_OFFSET) * 16);
            }
        }

        public override string ToXML(int Indent)
        {
            StringBuilder rc = new StringBuilder();
            rc.Append(XMLSimple.XMLOpen("SimpleChannel", Indent));
            rc.Append(XMLSimple.XMLTag("Timestamp",   Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            rc.Append(XMLSimple.XMLTag("Number",      Indent + 1, Channel.ToString()));
            rc.Append(XMLSimple.XMLTag("Average",     Indent + 1, Average.ToString()));
            rc.Append(XMLSimple.XMLClose("SimpleChannel", Indent));
            return rc.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "Timestamp,Number,Average";
        }

        public override string ToColumnData()
        {
            // Average uses the invariant culture, so its decimal separator is always a period and
            // never the comma that separates the columns.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + Channel.ToString() + "," + Average.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override DATAPOINTTYPES DataPointType
        {
            get
            {
                return DATAPOINTTYPES.SVSimple;
            }
        }
    }
}
