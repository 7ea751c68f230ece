/*
 * Converts the channel-descriptor block between a byte array and objects. The block holds twelve
 * digital records of 47 bytes followed by fourteen analog records of 60 bytes, 1404 bytes in all.
 * Both kinds of record start with the same 47-byte sensor part, which SensorDescriptor decodes.
 * The analog record adds an SCM type byte, a 10-byte units string and a two-byte VaneDeadBand.
 * ToBytes writes each field at the offset the byte constructor reads it from. A height or bearing
 * of 655.35 on the wire becomes null in memory and is written back as 65535. ToString builds a
 * text table from the parsed arrays.
 */
namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    using System;
    using System.Text;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Enums;

    [Serializable]
    public class ChannelDescriptors
    {
        public DigitalChannelDescriptor[] DigitalDescriptors;
        public AnalogChannelDescriptor  [] AnalogDescriptors;
        public CalculatedChannelDescriptor[] CalculatedDescriptors;
        /// <summary>
        /// Byte widths of the fixed text fields; the serial number field uses a literal 15 instead
        /// of a constant.
        /// </summary>
        const UInt16 CHANNEL_UNITS_FIELD_LENGTH = 10;
        const UInt16 CHANNEL_DESCRIPTION_FIELD_LENGTH = 20;
        /// <summary>
        /// Record sizes: 47 = 2 + 2 + 4 + 4 + 20 + 15 for the shared sensor part, and 60 = 47 + 1
        /// SCM byte + 10 units bytes + 2 dead-band bytes.
        /// </summary>
        const UInt16 ANALOG_DESCRIPTOR_BYTES = 60;
        const UInt16 DIGITAL_DESCRIPTOR_BYTES = 47;
        /// <summary>
        /// Creates arrays sized for 12 digital, 14 analog and 3 calculated channels, with every
        /// element left null until assigned.
        /// </summary>
        public ChannelDescriptors()
        {
            DigitalDescriptors = new DigitalChannelDescriptor[12];
            AnalogDescriptors  = new AnalogChannelDescriptor[14];
            CalculatedDescriptors = new CalculatedChannelDescriptor[3];
        }
        public ChannelDescriptors(Byte[] bytes) : this(bytes,0)
        {

        }

        /// <summary>
        /// Reads the digital records from start, then the analog records from start + 564 (12 ×
        /// 47). For example, analog channel 3 (i = 2) begins at start + 564 + 120. Only the digital
        /// and analog records are read, and bytes must hold at least start + 1404 bytes.
        /// </summary>
        public ChannelDescriptors(Byte[] bytes, Int32 start)
        {
            DigitalDescriptors = new DigitalChannelDescriptor[12];
            for (int i = 0; i < 12; i++)
            {
                DigitalDescriptors[i] = new DigitalChannelDescriptor(bytes, start + i * DIGITAL_DESCRIPTOR_BYTES);
            }
            AnalogDescriptors = new AnalogChannelDescriptor[14];
            for (int i = 0; i < 14; i++)
            {
                AnalogDescriptors[i]  = new AnalogChannelDescriptor (bytes, 12*DIGITAL_DESCRIPTOR_BYTES + start + i * ANALOG_DESCRIPTOR_BYTES);
            }
        }
        /// <summary>
        /// Builds a text report with one formatted row per digital and analog channel, numbered
        /// from 1, using the row formats held by Channel.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Digital Channel Descriptors");
            sb.AppendLine();
            sb.AppendLine(Channel.ChannelDescriptor.ToString());
            // This header is appended here but removed again by the Replace at the end.
            sb.AppendLine(Channel.ChannelDescriptorHeader);
            for (int i = 0; i < 12; i++)
            {
                sb.AppendLine(String.Format(Channel.ChannelDescriptorRowFormat,i+1,DigitalDescriptors[i].Sensor.Height,DigitalDescriptors[i].Sensor.Bearing,DigitalDescriptors[i].Sensor.Slope,DigitalDescriptors[i].Sensor.Offset,DigitalDescriptors[i].Sensor.Description,DigitalDescriptors[i].Sensor.SerialNum));
            }
            sb.AppendLine();
            sb.AppendLine("Analog Channel Descriptors");
            sb.AppendLine(AnalogDescriptors[0].ToString());
            for (int i = 0; i < 14; i++)
            {
                sb.AppendLine(String.Format(Channel.AnalogChannelDescriptorRowFormat,i+1, AnalogDescriptors[i].Sensor.Height, AnalogDescriptors[i].Sensor.Bearing, AnalogDescriptors[i].Sensor.Slope, AnalogDescriptors[i].Sensor.Offset, AnalogDescriptors[i].Sensor.Description, AnalogDescriptors[i].Sensor.SerialNum, AnalogDescriptors[i].SCMType, AnalogDescriptors[i].Units, AnalogDescriptors[i].VaneDeadBand.EastSide, AnalogDescriptors[i].VaneDeadBand.WestSide));
            }
            // Replace strips every occurrence of ChannelDescriptorHeader from the finished text,
            // including the one added above.
            return sb.ToString().Replace(Channel.ChannelDescriptorHeader, String.Empty);

        }
        /// <summary>
        /// Writes the 1404-byte block in the layout the byte constructor reads. Height and bearing
        /// are scaled by 100 into ushorts, so 12.5 becomes 1250. Null becomes 655.35 × 100, which
        /// Convert.ToUInt16 rounds to 65535, the value SensorDescriptor maps back to null.
        /// Convert.ToUInt16 throws OverflowException when a scaled value falls outside 0..65535.
        /// Description, SerialNum and Units must not be null, because TrimEnd is called on them.
        /// </summary>
        public Byte[] ToBytes()
        {
            Byte[] bytes = new Byte[12 * DIGITAL_DESCRIPTOR_BYTES + 14 * ANALOG_DESCRIPTOR_BYTES];
            // Offset of the first analog record, 564, just past the twelve digital records.
            int index = 12*DIGITAL_DESCRIPTOR_BYTES;
            for (int i = 0; i < 12; i++)
            {
                Conversion.UShortToBytes(Convert.ToUInt16((DigitalDescriptors[i].Sensor.Height ?? 655.35)* 100)).CopyTo(bytes,0+i* 47);
                Conversion.UShortToBytes(Convert.ToUInt16((DigitalDescriptors[i].Sensor.Bearing ?? 655.35) * 100)).CopyTo(bytes, 2 + i * 47);
                Conversion.SingleToBytes(Convert.ToSingle(DigitalDescriptors[i].Sensor.Slope  )).CopyTo(bytes, 4 + i * 47);
                Conversion.SingleToBytes(Convert.ToSingle(DigitalDescriptors[i].Sensor.Offset)).CopyTo(bytes, 8 + i * 47);
                Conversion.StrToBytesNull(DigitalDescriptors[i].Sensor.Description.TrimEnd(),CHANNEL_DESCRIPTION_FIELD_LENGTH).CopyTo(bytes, 12 + i * 47);
                Conversion.StrToBytesNull(DigitalDescriptors[i].Sensor.SerialNum.TrimEnd(),15).CopyTo(bytes, 32 + i * 47);
            }
            for (int i = 0; i < 14; i++)
            {
                Conversion.UShortToBytes(Convert.ToUInt16((AnalogDescriptors[i].Sensor.Height ?? 655.35) * 100)).CopyTo(bytes, index + i * 60);
                Conversion.UShortToBytes(Convert.ToUInt16((AnalogDescriptors[i].Sensor.Bearing ?? 655.35) * 100)).CopyTo(bytes, index + 2 + i * 60);
                Conversion.SingleToBytes(Convert.ToSingle(AnalogDescriptors[i].Sensor.Slope)).CopyTo(bytes, index + 4 + i * 60);
                Conversion.SingleToBytes(Convert.ToSingle(AnalogDescriptors[i].Sensor.Offset)).CopyTo(bytes, index + 8 + i * 60);
                Conversion.StrToBytesNull(AnalogDescriptors[i].Sensor.Description.TrimEnd(),CHANNEL_DESCRIPTION_FIELD_LENGTH).CopyTo(bytes, index + 12 + i * 60);
                Conversion.StrToBytesNull(AnalogDescriptors[i].Sensor.SerialNum.TrimEnd(),15).CopyTo(bytes, index + 32 + i * 60);
                // The SCM type enum is stored as a single byte at offset 47 of the analog record.
                new byte [] {(byte)AnalogDescriptors[i].SCMType}.CopyTo(bytes, index  + 47+ i * 60);
                Conversion.StrToBytesNull(AnalogDescriptors[i].Units.TrimEnd(),CHANNEL_UNITS_FIELD_LENGTH).CopyTo(bytes, index + 48 + i * 60);
                AnalogDescriptors[i].VaneDeadBand.ToBytes().CopyTo(bytes, index + 58+ i * 60);
            }
            return bytes;
        }
        /// <summary>
        /// Common 47-byte prefix of digital and analog records. It holds height and bearing as
        /// ushorts in hundredths, slope and offset as four-byte floats, then a 20-byte description
        /// and a 15-byte serial number.
        /// </summary>
        [Serializable]
        public class SensorDescriptor
        {
            public Double? Height;
            public Double? Bearing;
            public double Slope;
            public double Offset;
            public string Description;
            public string SerialNum;

            public SensorDescriptor()
            {
                
            }
            public SensorDescriptor(Byte[] bytes) : this(bytes,0)
            {
                
            }
            /// <summary>
            /// Decodes from start. The third argument of BytesNullToStr is the field's last byte,
            /// e.g. start + 31 for the description that begins at start + 12. A raw height or
            /// bearing of 65535 divides to exactly 655.35, and the checks below turn it into null;
            /// any other raw value, such as 1250, becomes 12.5.
            /// </summary>
            public SensorDescriptor(Byte[] bytes, Int32 start)
            {
                Height   = Conversion.TwoByteToUShort(bytes, 0 + start) / 100.0;
                Bearing  = Conversion.TwoByteToUShort(bytes, 2 + start) / 100.0;
                // Slope and offset are read as single-precision values and passed through
                // SingleToDoubleWithSigFigs before being stored as double.
                Slope  = Conversion.SingleToDoubleWithSigFigs(Conversion.FourByteToSingle(bytes, 4 + start));
                Offset = Conversion.SingleToDoubleWithSigFigs(Conversion.FourByteToSingle(bytes, 8 + start));
                Description = Conversion.BytesNullToStr(bytes, 12 + start, 12 + CHANNEL_DESCRIPTION_FIELD_LENGTH + start - 1);
                SerialNum   = Conversion.BytesNullToStr(bytes, 32 + start, 32 + 15 + start - 1);
                if (Height == 655.35)
                {
                    Height = null;
                }
                if (Bearing == 655.35)
                {
                    Bearing = null;
                }
            }
        }
        /// <summary>
        /// A digital record is only the shared sensor part, read from the same start offset.
        /// </summary>
        [Serializable]
        public class DigitalChannelDescriptor
        {
            public SensorDescriptor Sensor;
            public DigitalChannelDescriptor()
            {
                Sensor = new SensorDescriptor();
            }
            public DigitalChannelDescriptor(Byte[] bytes) : this(bytes, 0)
            {

            }
            public DigitalChannelDescriptor(Byte[] bytes, Int32 start)
            {
                Sensor = new SensorDescriptor(bytes, 0 + start);
            }
        }
        /// <summary>
        /// Extends the sensor part with the SCM type at byte 47, units in bytes 48 to 57 and the
        /// vane dead band at bytes 58 and 59, all relative to start.
        /// </summary>
        [Serializable]
        public class AnalogChannelDescriptor
        {
            public SensorDescriptor Sensor;
            public SVSCMTYPE SCMType;
            public string Units;

            public VaneDeadBand VaneDeadBand;

            public AnalogChannelDescriptor()
            {
                Sensor = new SensorDescriptor();
            }
            public AnalogChannelDescriptor(Byte[] bytes) : this(bytes, 0)
            {
                
            }
            public AnalogChannelDescriptor(Byte[] bytes, Int32 start)
            {
                Sensor = new SensorDescriptor(bytes,start);
                SCMType = (SVSCMTYPE)bytes[47 + start];
                Units = Conversion.BytesNullToStr(bytes, 48 + start, 48 + CHANNEL_UNITS_FIELD_LENGTH + start - 1);
                VaneDeadBand = new VaneDeadBand(bytes, 58 + start);
            }
        }
        /// <summary>
        /// Parsed from its own layout: a type byte, a flags byte and four source channel bytes,
        /// then the description and units strings.
        /// </summary>
        [Serializable]
        public class CalculatedChannelDescriptor
        {

            public byte CalcType;
            public bool StatDataEnable;
            public bool RawSampleEnable;
            public bool BogusValueInStats;
            public byte SourceChannel1;
            public byte SourceChannel2;
            public byte SourceChannel3;
            public byte SourceChannel4;
            public String Description;
            public String Units;

            public CalculatedChannelDescriptor()
            {
                
            }

            public CalculatedChannelDescriptor(byte[] bytes)  : this(bytes,0)
            {
                
            }

            /// <summary>
            /// Flag bits are taken from byte start + 1 at positions 0, 1 and 2, as BitPackToUInt
            /// counts them. BogusValueInStats is true when its bit is 0, the inverse of the other
            /// two flags. The description is read from start + 6 with end start + 26, and the units
            /// from start + 27 with end start + 37.
            /// </summary>
            public CalculatedChannelDescriptor(byte[] bytes, int start)
            {
                CalcType = bytes[start];
                StatDataEnable = Conversion.BitPackToUInt(bytes, start+1, 0, 1) == 1;
                RawSampleEnable = Conversion.BitPackToUInt(bytes, start + 1, 1, 1) == 1;
                BogusValueInStats = Conversion.BitPackToUInt(bytes, start + 1, 2, 1) == 0;
                SourceChannel1 = bytes[start+2];
                SourceChannel2 = bytes[start + 3];
                SourceChannel3 = bytes[start + 4];
                SourceChannel4 = bytes[start + 5];
                Description = Conversion.BytesNullToStr(bytes, start + 6, start + 6 + CHANNEL_DESCRIPTION_FIELD_LENGTH);
                Units = Conversion.BytesNullToStr(bytes, start + 6 + CHANNEL_DESCRIPTION_FIELD_LENGTH + 1, start + 6 + CHANNEL_DESCRIPTION_FIELD_LENGTH + 1 + CHANNEL_UNITS_FIELD_LENGTH);
            }
        }
        /// <summary>
        /// Two bytes in tenths, so each side ranges from 0 to 25.5; for example, a raw 45 gives
        /// 4.5.
        /// </summary>
        [Serializable]
        public class VaneDeadBand
        {
            public Double EastSide;
            public Double WestSide;

            public VaneDeadBand()
            {
                
            }
            public VaneDeadBand(Byte[] bytes) : this(bytes,0)
            {
                
            }
            public VaneDeadBand(Byte[] bytes, int start)
            {
                EastSide = bytes[start] / 10.0;
                WestSide = bytes[start + 1] / 10.0;
            }
            /// <summary>
            /// Multiplies by 10 and casts to byte, which drops any fraction, so 4.57 is written as
            /// 45 and reads back as 4.5.
            /// </summary>
            public Byte[] ToBytes()
            {
                return new Byte[] { (byte)(EastSide * 10),(byte)(WestSide*10) };
            }
        }
    }
}
