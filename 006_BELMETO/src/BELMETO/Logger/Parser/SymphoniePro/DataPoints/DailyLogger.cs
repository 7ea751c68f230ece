/*
 * Decodes a daily logger record. It starts with the mode, bearings and heights used by the other
 * daily records, then holds tilt axes, pressure, GPS position, an optional altitude, DOP, port and
 * radio bytes, a PIN, a time-zone offset and the tower bearing. The layout depends on the parent
 * package's Revision: newer revisions insert a two-byte altitude at start+31 and shift every
 * following field two bytes later. ParsePayload takes the timestamp from the parent package and
 * must succeed before the output methods are used. ToColumnData writes one CSV row in the column
 * order of ToColumnHeaders.
 */
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailyLogger : DataPoint
    {
        public uint Mode;
        public double? AutoBearing;
        public double? AutoHeight;
        public double? ManualBearing;
        public double? ManualHeight;
         
        
        public double XAxis;
        public double YAxis;
        public double ZAxis;
        public double Pressure;
        /// <summary>
        /// The value is decoded from a 32-bit field divided by 10^7.
        /// </summary>
        public double GPSLongitude; //Signed 2's complement
        public double GPSLatitude;
        /// <summary>
        /// Only the newer-revision branch of ParsePayload sets this field; for older revisions it
        /// keeps its default of 0.
        /// </summary>
        public short Altitude; //Signed 2's complement

        public double DOP;
        public byte PortStatus;
        public byte RadioChannel;
        public uint PIN;
        /// <summary>
        /// Kept as the raw signed byte, counted in quarter hours; for example, 0xEC reads as -20.
        /// </summary>
        public sbyte TimeZoneQuarterHour;
        public double TowerBearing;
        public DailyLogger()
            : base()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(StringExt.AddIndentXml("<DailyLogger>", Indent));
            Result.Append(StringExt.AddIndentXml("<TimeStamp>" + TimeStamp.ToString("yyMMdd_ddd HH:mm") + "</TimeStamp>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Mode>" + Mode.ToString() + "</Mode>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoBearing>" + AutoBearing.ToString() + "</AutoBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoHeight>" + AutoHeight.ToString() + "</AutoHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualBearing>" + ManualBearing.ToString() + "</ManualBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualHeight>" + ManualHeight.ToString() + "</ManualHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<XAxis>" + XAxis.ToString() + "</XAxis>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<YAxis>" + YAxis.ToString() + "</YAxis>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ZAxis>" + ZAxis.ToString() + "</ZAxis>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Pressure>" + Pressure.ToString() + "</Pressure>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<GPSLongitude>" + GPSLongitude.ToString() + "</GPSLongitude>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<GPSLatitude>" + GPSLatitude.ToString() + "</GPSLatitude>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Altitude>" + Altitude.ToString() + "</Altitude>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<DOP>" + DOP.ToString() + "</DOP>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<PortStatus>" + PortStatus.ToString() + "</PortStatus>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<RadioChannel>" + RadioChannel.ToString() + "</RadioChannel>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<PIN>" + PIN.ToString() + "</PIN>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<TimeZoneQuarterHour>" + TimeZoneQuarterHour.ToString() + "</TimeZoneQuarterHour>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<TowerBearing>" + TowerBearing.ToString() + "</TowerBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("</DailyLogger>", Indent));
            return Result.ToString();
        }
        public override string ToColumnHeaders()
        {
            return "TimeStamp,mode,autoV,autoH,manV,manH,xAxis,yAxis,zAxis,press(mbar),lon,lat,altitude(m),dop,port,radio,serialNo,timezone(hr),towerBearing";
        }
        public override string ToColumnData()
        {
            // Bearings and heights that are null print as empty fields. Doubles use the invariant
            // culture so decimal points never clash with the comma separator. The space after the
            // first comma is part of the mode field.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + ", 0x" + Mode.ToString("X8") + "," + AutoBearing?.ToString(CultureInfo.InvariantCulture) + "," + AutoHeight?.ToString(CultureInfo.InvariantCulture) + "," + ManualBearing?.ToString(CultureInfo.InvariantCulture) + "," + ManualHeight?.ToString(CultureInfo.InvariantCulture) + "," + XAxis.ToString(CultureInfo.InvariantCulture) + "," + YAxis.ToString(CultureInfo.InvariantCulture) + "," + ZAxis.ToString(CultureInfo.InvariantCulture) + "," + Pressure.ToString(CultureInfo.InvariantCulture) + "," + GPSLongitude.ToString(CultureInfo.InvariantCulture) + "," + GPSLatitude.ToString(CultureInfo.InvariantCulture) + "," + Altitude + "," + DOP.ToString(CultureInfo.InvariantCulture) + "," + PortStatus + "," + RadioChannel + "," + PIN + "," + TimeZoneQuarterHour + "," + TowerBearing.ToString(CultureInfo.InvariantCulture);
        }
        internal override bool ParsePayload(byte[] bytes, Parser.SymphoniePro.Package parentPackage, int start)
        {
            //Update Length
            RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, parentPackage);
            // If the declared length would run past the buffer, the method returns false before
            // any payload byte is read.
            if (start + RawLength > bytes.Length) //Too long?
            {
                return false;
            }
            //Load remainder as correct type of DataPoint
            TimeStamp = parentPackage.TimeStamp;
            Mode = Conversion.FourByteToUInt(bytes, start + 3);
            AutoBearing = (Conversion.TwoByteToUShort(bytes, start + 7));
            AutoBearing = AutoBearing.Value / 100;
            AutoHeight = (Conversion.TwoByteToUShort(bytes, start + 9));
            AutoHeight = AutoHeight.Value / 100;
            ManualBearing = (Conversion.TwoByteToUShort(bytes, start + 11));
            ManualBearing = ManualBearing.Value / 100;
            ManualHeight = (Conversion.TwoByteToUShort(bytes, start + 13));
            ManualHeight = ManualHeight.Value / 100;
            
            if (AutoBearing == 655.35) { AutoBearing = null; }
            if (AutoHeight == 655.35) { AutoHeight = null; }
            if (ManualBearing == 655.35) { ManualBearing = null; }
            if (ManualHeight == 655.35) { ManualHeight = null; }

            // The unsigned word is cast to short before scaling, so negative tilts survive; for
            // example, 0xFFF6 gives -1.0.
            XAxis = (short)(Conversion.TwoByteToUShort(bytes, start + 15)) / 10.0;
            YAxis = (short)(Conversion.TwoByteToUShort(bytes, start + 17)) / 10.0;
            ZAxis = (short)(Conversion.TwoByteToUShort(bytes, start + 19)) / 10.0;
            // Pressure is stored as hundredths above a base of 500; for example, raw 51325 gives
            // 513.25 + 500 = 1013.25.
            Pressure=Conversion.TwoByteToUShort(bytes,start+21)/100.0+500.0;
            // The cast to int reinterprets the 32 bits as signed, so values with the top bit set
            // come out negative. For example, 123456789 gives 12.3456789.
            GPSLongitude = (int)(Conversion.FourByteToUInt(bytes, start + 23)) / (double)10000000;
            GPSLatitude = (int)(Conversion.FourByteToUInt(bytes, start + 27)) / (double)10000000;
            // Revisions below 0x2be6 have no altitude field, so DOP follows latitude directly at
            // start+31.
            if (parentPackage.Revision<0x2be6)
            {
                // DOP is stored in tenths, so raw 15 gives 1.5.
                DOP = bytes[start+31]/10.0;
                PortStatus=bytes[start+32];
                RadioChannel=bytes[start+33];
                PIN = Conversion.FourByteToUInt(bytes, start + 34);
                // The cast to sbyte keeps the sign, so 0xEC becomes -20 rather than 236.
                TimeZoneQuarterHour = (sbyte)bytes[start + 38];
                // The tower bearing is in hundredths like the other bearings, but it has no null
                // marker, so 65535 yields 655.35.
                TowerBearing = (Conversion.TwoByteToUShort(bytes, start + 39))/100.0;
            }
            else
            {
                // In the newer layout the altitude is a signed two-byte value, so each later
                // offset is two more than in the older branch.
                Altitude = (short)Conversion.TwoByteToUShort(bytes, start + 31);
                DOP = bytes[start + 33] / 10.0;
                PortStatus = bytes[start + 34];
                RadioChannel = bytes[start + 35];
                PIN = Conversion.FourByteToUInt(bytes, start + 36);
                TimeZoneQuarterHour = (sbyte)bytes[start + 40];
                TowerBearing = (Conversion.TwoByteToUShort(bytes, start + 41)) / 100.0;
            }
            return true;
        }
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailyLogger; }
        }
    }
}
