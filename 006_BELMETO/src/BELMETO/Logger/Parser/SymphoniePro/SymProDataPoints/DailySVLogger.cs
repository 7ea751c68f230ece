/*
 * Reads and writes a fixed-layout daily logger configuration record and renders it as XML or
 * comma-separated text. FromBytes reads each field at a fixed offset from Start, and ToBytes
 * writes the same fields back in the same order into a buffer sized by ByteLength, then puts a CRC
 * in bytes 0 and 1. The byte layout is: CRC at 0–1, the class-and-type byte at 2, Mode at 3,
 * ADCMaxValue at 7, ADCRefVoltage at 11, ChannelConfig at 15, SCMStatus at 46, WiringPanelType at
 * 48, SiteDesc at 49, Logger at 125 and IPack at 129–141. ToXML and ToColumnData read only the
 * public fields, so they show whatever FromBytes or a caller last put there.
 */
using System;
using System.Globalization;
using static Belmeto.Logger.Parser.SymphoniePro.RawFileReader;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Provides the settings for the DailySvLogger data point element.
    /// </summary>
    [Serializable]
    public class DailySVLogger : DataPoint
    {
        public uint Mode;
        public uint ADCMaxValue;
        /// <summary>
        /// Holds the raw four-byte value at offset 11 divided by 1,000,000, so a raw 2500000 reads
        /// as 2.5; ToBytes multiplies back and truncates.
        /// </summary>
        public double ADCRefVoltage;
        public ChannelConfig ChannelConfig;
        public SCMStatus SCMStatus;
        public byte WiringPanelType;
        public SiteDescriptors SiteDesc;

        /// <summary>
        /// Written and read as two two-byte values at offsets 125 and 127.
        /// </summary>
        [Serializable]
        public struct LoggerInfo
        {
            public ushort PCBVersionNumber;
            public ushort FGVersionNumber;
        }

        /// <summary>
        /// Takes 13 bytes on the wire, at offsets 129 to 141: one type byte, two four-byte values
        /// and two two-byte values.
        /// </summary>
        [Serializable]
        public struct IPackInfo
        {
            public byte IPackType;
            public uint FWVersion;
            public uint SerialNumber;
            public ushort PCBVersionNumber;
            public ushort FGVersionNumber;
        }

        /// <summary>
        /// These are fields, not properties, so FromBytes can assign their members in place; as
        /// properties, those member assignments to a struct would not compile.
        /// </summary>
        public LoggerInfo Logger;
        public IPackInfo IPack;

        ///<summary>
        /// Time that the element is logged and is same as the package timestamp.
        ///</summary>
        public override DateTime TimeStamp
        {
            get { return _timeStamp; }
            // Keeps only whole seconds and produces a DateTime of unspecified kind, so
            // 12:00:00.750 is stored as 12:00:00.
            set { _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second); }
        }

        private DateTime _timeStamp;

        ///<summary>
        /// Puts the data elements in their default state.
        ///</summary>
        public DailySVLogger()
        {
        }

        ///<summary>
        ///Packages the DataPoint into a byte array to be written within a binary file.
        ///</summary>
        public override byte[] ToBytes()
        {
            // A new Package is passed only so ByteLength can size the buffer. Bytes 0 and 1 stay
            // zero until the CRC is written at the end.
            var buf = new byte[ByteLength(DATAPOINTTYPES.DailySVLogger, new Package())];
            var pos = 2;
            buf[pos] = new ElementClassAndTypeByte(ElementClass.ExtendedElement, DATAPOINTTYPES.DailySVLogger).ByteValue;
            pos += 1;
            Conversion.UIntToBytes(Mode).CopyTo(buf, pos);
            pos += 4;
            Conversion.UIntToBytes(ADCMaxValue).CopyTo(buf, pos);
            pos += 4;
            // Truncating the scaled value can lose a unit to floating-point error: 2.5 gives
            // 2500000, but a value just under it gives 2499999.
            Conversion.UIntToBytes((uint)(ADCRefVoltage * 1000000)).CopyTo(buf, pos);
            pos += 4;
            // The later fields land at the offsets FromBytes reads only if ChannelConfig,
            // SCMStatus and SiteDesc produce 31, 2 and 76 bytes. Other lengths shift every field
            // after them.
            var channelConfigBytes = ChannelConfig.ToBytes();
            channelConfigBytes.CopyTo(buf, pos);
            pos += channelConfigBytes.Length;
            // Writes back the SCMStatus bytes as they were read, not bytes rebuilt from the parsed
            // channel states.
            SCMStatus.OriginalBytes.CopyTo(buf, pos);
            pos += SCMStatus.OriginalBytes.Length;
            buf[pos] = WiringPanelType;
            pos += 1;
            var siteDescBytes = SiteDesc.ToBytes();
            siteDescBytes.CopyTo(buf, pos);
            pos += siteDescBytes.Length;
            Conversion.UShortToBytes(Logger.PCBVersionNumber).CopyTo(buf, pos);
            pos += 2;
            Conversion.UShortToBytes(Logger.FGVersionNumber).CopyTo(buf, pos);
            pos += 2;
            buf[pos] = IPack.IPackType;
            pos += 1;
            Conversion.UIntToBytes(IPack.FWVersion).CopyTo(buf, pos);
            pos += 4;
            Conversion.UIntToBytes(IPack.SerialNumber).CopyTo(buf, pos);
            pos += 4;
            Conversion.UShortToBytes(IPack.PCBVersionNumber).CopyTo(buf, pos);
            pos += 2;
            Conversion.UShortToBytes(IPack.FGVersionNumber).CopyTo(buf, pos);
            pos += 2;
            // The CRC is computed over the buffer from index 2 to the last index, after every
            // field is written. It has to run last, or it would not cover the final values. The
            // two bytes are stored in the reverse of BitConverter's order.
            var crc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(buf, 2, buf.Length - 1));
            buf[0] = crc[1];
            buf[1] = crc[0];
            return buf;
        }

        ///<summary>
        ///Returns an xml representation of the data point.
        ///</summary>
        ///<param name="Indent">Indicates how many blank places to put before the text of the element.</param>
        public override string ToXML(int Indent)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(XMLSimple.XMLOpen("DailySVLogger", Indent));
            sb.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("G")));
            sb.Append(XMLSimple.XMLTag("Mode", Indent + 1, Mode.ToString()));
            sb.Append(XMLSimple.XMLTag("ADCMaxValue", Indent + 1, ADCMaxValue.ToString()));
            sb.Append(XMLSimple.XMLTag("ADCRefVoltage", Indent + 1, ADCRefVoltage.ToString()));
            sb.Append(XMLSimple.XMLOpen("ChannelConfig", Indent + 1));
            sb.Append(XMLSimple.XMLTag("ExcPulseDurationMs", Indent + 2, ChannelConfig.ExcPulseDurationMs.ToString()));
            sb.Append(XMLSimple.XMLOpen("Digital", Indent + 2));
            // Digital config uses a fixed count of 12, so each of the three Digital arrays must
            // hold at least 12 entries, or indexing throws.
            for (var i = 0; i < 12; i++)
            {
                sb.Append(XMLSimple.XMLOpen("Digital" + i + @"Config", Indent + 3));
                sb.Append(XMLSimple.XMLTag("PullUpEnabled", Indent + 4, ChannelConfig.Digital.PullUpEnabled[i].ToString()));
                sb.Append(XMLSimple.XMLTag("SineNotSquare", Indent + 4, ChannelConfig.Digital.SineNotSquare[i].ToString()));
                sb.Append(XMLSimple.XMLTag("FastFilterEnabled", Indent + 4, ChannelConfig.Digital.FastFilterEnabled[i].ToString()));
                sb.Append(XMLSimple.XMLClose("Digital" + i + @"Config", Indent + 3));
            }
            sb.Append(XMLSimple.XMLClose("Digital", Indent + 2));
            sb.Append(XMLSimple.XMLOpen("AnalogBuiltIn", Indent + 2));
            // Element names number analog channels from 0 here, while ToColumnHeaders starts them
            // at 13.
            for (var i = 0; i < ChannelConfig.AnalogBuiltIn.Length; i++)
            {
                sb.Append(XMLSimple.XMLOpen("Analog" + i + @"Config", Indent + 3));
                sb.Append(XMLSimple.XMLTag("ExcMode", Indent + 4, ChannelConfig.AnalogBuiltIn[i].ExcMode.ToString()));
                sb.Append(XMLSimple.XMLTag("ExcValue", Indent + 4, ChannelConfig.AnalogBuiltIn[i].ExcValue.ToString()));
                sb.Append(XMLSimple.XMLClose("Analog" + i + @"Config", Indent + 3));
            }
            sb.Append(XMLSimple.XMLClose("AnalogBuiltIn", Indent + 2));
            sb.Append(XMLSimple.XMLOpen("AnalogModes", Indent + 2));
            for (var i = 0; i < ChannelConfig.AnalogModes.Length; i++)
            {
                sb.Append(XMLSimple.XMLOpen("AnalogMode" + i + @"Mode", Indent + 3));
                sb.Append(XMLSimple.XMLTag("Mode", Indent + 4, ChannelConfig.AnalogModes[i].ToString()));
                sb.Append(XMLSimple.XMLClose("AnalogMode" + i + @"Mode", Indent + 3));
            }
            sb.Append(XMLSimple.XMLClose("AnalogModes", Indent + 2));
            sb.Append(XMLSimple.XMLClose("ChannelConfig", Indent + 1));

            sb.Append(XMLSimple.XMLOpen("SCMStatus", Indent + 1));
            // One element is written for each SCMStatus channel, using the index as part of the
            // element name.
            for (var i = 0; i < SCMStatus.MChannelStatus.Length; i++)
            {
                sb.Append(XMLSimple.XMLOpen("Channel" + i + @"Status", Indent + 3));
                sb.Append(XMLSimple.XMLTag("ChannelState", Indent + 4, SCMStatus.MChannelStatus[i].ToString()));
                sb.Append(XMLSimple.XMLClose("Channel" + i + @"Status", Indent + 3));
            }
            sb.Append(XMLSimple.XMLClose("SCMStatus", Indent + 1));
            sb.Append(XMLSimple.XMLTag("WiringPanelType", Indent + 1, WiringPanelType.ToString()));
            sb.Append(XMLSimple.XMLOpen("SiteDesc", Indent + 1));
            sb.Append(XMLSimple.XMLTag("SiteNumber", Indent + 1, SiteDesc.SiteNumber.ToString()));
            sb.Append(XMLSimple.XMLTag("SiteDescription", Indent + 1, SiteDesc.SiteDescription.ToString()));
            sb.Append(XMLSimple.XMLTag("Location", Indent + 1, SiteDesc.Location.ToString()));
            sb.Append(XMLSimple.XMLTag("Project", Indent + 1, SiteDesc.Project.ToString()));
            sb.Append(XMLSimple.XMLTag("DegLat", Indent + 1, SiteDesc.DegLat.ToString()));
            sb.Append(XMLSimple.XMLTag("DegLon", Indent + 1, SiteDesc.DegLon.ToString()));
            sb.Append(XMLSimple.XMLTag("AltInMeters", Indent + 1, SiteDesc.AltInMeters.ToString()));
            // The offset goes through ConvertHourToQuarterHour before output, which matches the QH
            // tag name.
            sb.Append(XMLSimple.XMLTag("TimeZoneOffsetQH", Indent + 1, SiteDesc.ConvertHourToQuarterHour(SiteDesc.TimeZoneOffset).ToString()));
            sb.Append(XMLSimple.XMLTag("Units", Indent + 1, SiteDesc.Units.ToString()));
            sb.Append(XMLSimple.XMLClose("SiteDesc", Indent + 1));
            sb.Append(XMLSimple.XMLOpen("Logger", Indent + 1));
            sb.Append(XMLSimple.XMLTag("PCBVersionNumber", Indent + 2, Logger.PCBVersionNumber.ToString()));
            sb.Append(XMLSimple.XMLTag("FGVersionNumber", Indent + 2, Logger.FGVersionNumber.ToString()));
            sb.Append(XMLSimple.XMLClose("Logger", Indent + 1));
            sb.Append(XMLSimple.XMLOpen("IPack", Indent + 1));
            sb.Append(XMLSimple.XMLTag("IPackType", Indent + 2, IPack.IPackType.ToString()));
            sb.Append(XMLSimple.XMLTag("FWVersion", Indent + 2, IPack.FWVersion.ToString()));
            sb.Append(XMLSimple.XMLTag("SerialNumber", Indent + 2, IPack.SerialNumber.ToString()));
            sb.Append(XMLSimple.XMLTag("PCBVersionNumber", Indent + 2, IPack.PCBVersionNumber.ToString()));
            sb.Append(XMLSimple.XMLTag("FGVersionNumber", Indent + 2, IPack.FGVersionNumber.ToString()));
            sb.Append(XMLSimple.XMLClose("IPack", Indent + 1));
            sb.Append(XMLSimple.XMLClose("DailySVLogger", Indent));

            return sb.ToString();
        }

        ///<summary>
        ///Returns a comma separated list of the columns
        ///</summary>
        public override string ToColumnHeaders()
        {
            var strColumnList = "TimeStamp,";
            // Digital column numbers run from 1 to 12, so the three headers for index 0 end in
            // "1".
            for (var i = 0; i < 12; i++)
            {
                strColumnList += "DigitalPullUpEnabled" + (i + 1) + ",DigitalSineNotSquare" + (i + 1) + ",DigitalFastFilterEnabled" + (i + 1) + ",";
            }
            for (var i = 0; i < ChannelConfig.AnalogBuiltIn.Length; i++)
            {
                // Analog numbering continues from 13. For example, AnalogBuiltIn index 0 gives
                // "AnalogExcMode13,AnalogExcValue13,".
                strColumnList += "AnalogExcMode" + (i + 13) + ",AnalogExcValue" + (i + 13) + ",";
            }
            for (var i = 0; i < ChannelConfig.AnalogModes.Length; i++)
            {
                strColumnList += "AnalogMode" + (i + 13) + ",";
            }
            for (var i = 0; i < SCMStatus.MChannelStatus.Length; i++)
            {
                // Channel states are numbered from 20, so index 0 becomes "ChannelState20".
                strColumnList += "ChannelState" + (i + 20) + ",";
            }
            strColumnList += "WiringPanelType,";
            strColumnList += "SiteNumber,SiteDescription,Location,Project,DegLat,DegLon,AltInMeters,TimeZoneOffsetQH,Units,";
            strColumnList += "SVDLFWVersionNumber,Logger PCBVersionNumber,I-Pack Type,I-Pack FWVersion,I-Pack SerialNumber,I-Pack PCBVersionNumber,I-Pack FWVersionNumber";

            return strColumnList;
        }

        ///<summary>
        ///Returns a comma seperated list of the values of the data point in the same order as ToColumnHeaders.
        ///</summary>
        public override string ToColumnData()
        {
            // "MM/dd/yyyy HH:mm:ss" is formatted with the current culture, so the "/" and ":"
            // separators follow that culture. The doubles below use the invariant culture so that
            // their decimal separator is always a period.
            var strColumnList = TimeStamp.ToString("MM/dd/yyyy HH:mm:ss") + "," + Mode + ",";
            strColumnList += ADCMaxValue + ",";
            strColumnList += ADCRefVoltage.ToString(CultureInfo.InvariantCulture) + ",";
            strColumnList += ChannelConfig.ExcPulseDurationMs + ",";
            for (var i = 0; i < 12; i++)
            {
                strColumnList += ChannelConfig.Digital.PullUpEnabled[i] + ",";
                strColumnList += ChannelConfig.Digital.SineNotSquare[i] + ",";
                strColumnList += ChannelConfig.Digital.FastFilterEnabled[i] + ",";
            }
            for (var i = 0; i < ChannelConfig.AnalogBuiltIn.Length; i++)
            {
                strColumnList += ChannelConfig.AnalogBuiltIn[i].ExcMode + ",";
                strColumnList += ChannelConfig.AnalogBuiltIn[i].ExcValue + ",";
            }
            for (var i = 0; i < ChannelConfig.AnalogModes.Length; i++)
            {
                strColumnList += ChannelConfig.AnalogModes[i] + ",";
            }
            for (var i = 0; i < SCMStatus.MChannelStatus.Length; i++)
            {
                strColumnList += SCMStatus.MChannelStatus[i] + ",";
            }
            strColumnList += WiringPanelType + ",";
            strColumnList += SiteDesc.SiteNumber + ",";
            strColumnList += SiteDesc.SiteDescription + ",";
            strColumnList += SiteDesc.Location + ",";
            strColumnList += SiteDesc.Project + ",";
            strColumnList += SiteDesc.DegLat.ToString(CultureInfo.InvariantCulture) + ",";
            strColumnList += SiteDesc.DegLon.ToString(CultureInfo.InvariantCulture) + ",";
            strColumnList += SiteDesc.AltInMeters + ",";
            // Uses the same quarter-hour conversion as ToXML, so both outputs show the same number
            // for the time zone offset.
            strColumnList += SiteDesc.ConvertHourToQuarterHour(SiteDesc.TimeZoneOffset) + ",";
            strColumnList += SiteDesc.Units + ",";
            strColumnList += Logger.PCBVersionNumber + ",";
            strColumnList += Logger.FGVersionNumber + ",";
            strColumnList += IPack.IPackType + ",";
            strColumnList += IPack.FWVersion + ",";
            strColumnList += IPack.SerialNumber + ",";
            strColumnList += IPack.PCBVersionNumber + ",";
            strColumnList += IPack.FGVersionNumber;
            return strColumnList;
        }

        internal override bool FromBytes(byte[] Bytes, IPackage pkg, int Start)
        {
            RawStart = (uint)Start;
            // RawLength comes from ByteLength for this data point type and package. The check that
            // follows makes sure the whole record fits in the buffer before any field is read.
            RawLength = (uint)ByteLength(DataPointType, pkg);
            if (Start + RawLength > Bytes.Length)
            {
                // On a short buffer, only RawStart and RawLength have been changed, and every
                // field keeps its earlier value.
                return false;
            }
            // The element has no time of its own in the record; it takes the package time, cut to
            // whole seconds by the TimeStamp setter.
            TimeStamp = pkg.TimeStamp;

            Mode = Conversion.FourByteToUInt(Bytes, Start + 3);
            ADCMaxValue = Conversion.FourByteToUInt(Bytes, Start + 7);
            // Divides by 1,000,000.0, the inverse of the scaling in ToBytes. For example, a raw
            // 3300000 becomes 3.3.
            ADCRefVoltage = Conversion.FourByteToUInt(Bytes, Start + 11) / 1000000.0;
            // ChannelConfig, SCMStatus and SiteDescriptors parse themselves from the buffer at the
            // given start. The fixed offsets that follow assume they span 31, 2 and 76 bytes.
            ChannelConfig = new ChannelConfig(Bytes, Start + 15);
            SCMStatus = new SCMStatus(Bytes, Start + 46);
            WiringPanelType = Bytes[Start + 48];
            SiteDesc = new SiteDescriptors(Bytes, Start + 49);
            // Starting here, the last 17 bytes of the record are read: four for Logger and 13 for
            // IPack.
            Logger.PCBVersionNumber = Conversion.TwoByteToUShort(Bytes, Start + 125);
            Logger.FGVersionNumber = Conversion.TwoByteToUShort(Bytes, Start + 127);
            IPack.IPackType = Bytes[Start + 129];
            IPack.FWVersion = Conversion.FourByteToUInt(Bytes, Start + 130);
            IPack.SerialNumber = Conversion.FourByteToUInt(Bytes, Start + 134);
            IPack.PCBVersionNumber = Conversion.TwoByteToUShort(Bytes, Start + 138);
            IPack.FGVersionNumber = Conversion.TwoByteToUShort(Bytes, Start + 140);

            return true;
        }

        ///<summary>
        /// Indicates the data point type of the element.
        ///</summary>
        public override DATAPOINTTYPES DataPointType => DATAPOINTTYPES.DailySVLogger;
    }
}
