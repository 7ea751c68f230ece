/*
 * Represents one logged event record and converts it between its binary form, XML and a
 * comma-separated line. DecodeBytes reads a record at a given offset, taking the class and
 * parameter count from the header byte at offset 2. ToBytes rebuilds the same layout and writes a
 * checksum into the first two bytes. ByteLength gives a record's size from the header byte alone,
 * so a caller can step through a buffer of records. Items sort by timestamp only.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;


namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable()]
    public class EventItem : IComparable<EventItem>
    {
        /// <summary>
        /// Record layout: two checksum bytes, one header byte, four timestamp bytes from offset 3
        /// and a two-byte event code from offset 7. Parameters therefore begin at offset 9, four
        /// bytes each.
        /// </summary>
        internal static byte _fixedLength = 9;
        internal static byte _timeStampOffset = 3;
        internal static byte _eventCodeOffset = 7;

        public EventClass EventClass;
        public ushort EventCode;
        public ushort ErrorCode;
        public byte ParameterCount;
        public DateTime TimeStamp;
        public ushort ParentOrder;
        public uint RawStart;
        public uint TotalBytes;
        /// <summary>
        /// Slots past ParameterCount hold null, and ToXML and ToString skip them.
        /// </summary>
        public uint?[] Parameters = new uint?[3];

        public string ToXML()
        {
            return ToXML(0);
        }

        public byte[] ToBytes()
        {
            // Also refreshes TotalBytes; two parameters give 9 + 2 * 4 = 17 bytes.
            TotalBytes = (uint)(_fixedLength + ParameterCount * 4);
            var bytes = new byte[TotalBytes];
            var packed = new EventPackedByte { Class = EventClass, ParamCount = ParameterCount };
            bytes[2] = packed.ByteValue;
            Conversion.DateToBytes(TimeStamp).CopyTo(bytes, _timeStampOffset);
            Conversion.UShortToBytes(EventCode).CopyTo(bytes, _eventCodeOffset);
            
            // Each of the first ParameterCount slots must hold a value at this point.
            for (int i = 0; i < ParameterCount; i++)
            {
                Conversion.UIntToBytes(Parameters[i].Value).CopyTo(bytes, _fixedLength + i * 4);
            }

            // The checksum is computed only after every other byte is filled, over a range
            // starting at the header byte. Its two BitConverter bytes are then stored in reversed
            // order.
            var crc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1));
            bytes[0] = crc[1];
            bytes[1] = crc[0];
            return bytes;
        }

        public string ToXML(int Indent)
        {
            var build = new StringBuilder();
            build.Append(XMLSimple.XMLOpen("Event", Indent));
            build.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK")));
            build.Append(XMLSimple.XMLTag("Class", Indent + 1, EventClass.ToString()));
            build.Append(XMLSimple.XMLTag("Code", Indent + 1, EventCode.ToString()));
            build.Append(XMLSimple.XMLOpen("Data", Indent + 1));
            foreach(var par in Parameters)
            {
                if(par != null)
                    build.Append(XMLSimple.XMLTag("Parameter", Indent + 2, par.ToString()));
            }
            build.Append(XMLSimple.XMLClose("Data", Indent + 1));
            build.Append(XMLSimple.XMLClose("Event", Indent));
            return build.ToString();
        }

        public static EventItem DecodeBytes(byte[] bytes, int start)
        {
            // Header bits 3-5 give the class and bits 0-2 the parameter count, so header 0x0A
            // yields class 1 with two parameters.
            var d = new EventItem { EventClass = (EventClass)(bytes[start + 2] >> 3 & 0x7) };
            d.ParameterCount = (byte)(bytes[start + 2] & 0x7);
            d.RawStart = (uint)start;
            d.TotalBytes = (uint)(_fixedLength + d.ParameterCount * 4);
            d.TimeStamp = Conversion.FourByteToDate(bytes, start + _timeStampOffset);
            int idx = start + _eventCodeOffset;
            d.EventCode = Conversion.TwoByteToUShort(bytes, idx);
            // At most three parameters are read even when the header count is higher, though
            // TotalBytes still uses the full count.
            for (byte i = 1; i <= 3; i++)
            {
                if (i <= d.ParameterCount)
                {
                    if (i == 1 && d.EventClass == EventClass.Error)
                    {
                        // For error events, the last two bytes of the first parameter are also
                        // kept as ErrorCode.
                        var eii = start + _fixedLength + 2;
                        d.ErrorCode = (ushort)Conversion.TwoByteToUShort(bytes, eii);
                    }
                    var j = start + _fixedLength + 4 * (i - 1);
                    d.Parameters[i - 1] = (uint)Conversion.FourByteToUInt(bytes, j);
                }
                else
                    d.Parameters[i - 1] = null;
            }
            return d;
        }

        public static byte ByteLength(byte header)
        {
            // Matches the size DecodeBytes computes: header % 8 is the parameter count, so 0x0A
            // gives 2 * 4 + 9 = 17.
            return (byte)(header % 8 * 4 + _fixedLength);
        }

        public static string GetHeaders()
        {
            return "TimeStamp,EventClass,EventCode,EventParamCount";
        }

        public override string ToString()
        {
            var build = new StringBuilder();
            build.Append(TimeStamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff"));
            build.Append("," + EventClass.ToString());
            build.Append("," + EventCode.ToString());
            foreach(var par in Parameters)
            {
                if (par != null)
                    build.Append("," + par.ToString());
            }
            return build.ToString();
        }

        #region IComparable

        public int CompareTo(EventItem other)
        {
            // Orders by timestamp alone, so events at the same instant compare equal.
            return TimeStamp.CompareTo(other.TimeStamp);
        }

        #endregion
    }

}
