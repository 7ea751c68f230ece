/*
 * Decodes the smallest daily record: a four-byte mode word plus auto and manual bearing and
 * height. The timestamp is taken from the parent package. Each bearing or height is a two-byte
 * value in hundredths, and the all-ones raw value 65535 is mapped to null so that it prints as an
 * empty field. ParsePayload must succeed before the XML or CSV methods give meaningful output.
 */
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailyBasic : DataPoint
    {
        public uint Mode;
        public double? AutoBearing;
        public double? AutoHeight;
        public double? ManualBearing;
        public double? ManualHeight;
         
        public DailyBasic()
            : base()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(StringExt.AddIndentXml("<DailyBasic>", Indent));
            Result.Append(StringExt.AddIndentXml("<TimeStamp>" + TimeStamp.ToString("yyMMdd_ddd HH:mm") + "</TimeStamp>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Mode>" + Mode.ToString() + "</Mode>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoBearing>" + AutoBearing.ToString() + "</AutoBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoHeight>" + AutoHeight.ToString() + "</AutoHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualBearing>" + ManualBearing.ToString() + "</ManualBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualHeight>" + ManualHeight.ToString() + "</ManualHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("</DailyBasic>", Indent));
            return Result.ToString();
        }
        public override string ToColumnHeaders()
        {
            return "TimeStamp,mode,autoV,autoH,manV,manH";
        }
        public override string ToColumnData()
        {
            // Mode prints as 0x plus eight upper-case hex digits; for example, 26 gives
            // 0x0000001A. The space after the comma becomes part of that field. Null bearings and
            // heights leave their fields empty, which keeps six columns.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + ", 0x" + Mode.ToString("X8") + "," + AutoBearing?.ToString(CultureInfo.InvariantCulture) + "," + AutoHeight?.ToString(CultureInfo.InvariantCulture) + "," + ManualBearing?.ToString(CultureInfo.InvariantCulture) + "," + ManualHeight?.ToString(CultureInfo.InvariantCulture);
        }
        internal override bool ParsePayload(byte[] bytes, Parser.SymphoniePro.Package parentPackage, int start)
        {
            //Update Length
            RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, parentPackage);
            // If the buffer is too short for this record type, the method returns false before any
            // payload field is assigned.
            if (start + RawLength > bytes.Length) //Too long?
            {
                return false;
            }
            //Load remainder as correct type of DataPoint
            TimeStamp = parentPackage.TimeStamp;
            // The mode occupies bytes start+3 to start+6, and the four two-byte values follow at
            // start+7, 9, 11 and 13.
            Mode = Conversion.FourByteToUInt(bytes, start + 3);
            AutoBearing = (Conversion.TwoByteToUShort(bytes, start + 7));
            // AutoBearing.Value is a double, so dividing by 100 keeps fractions; for example, raw
            // 4550 gives 45.5.
            AutoBearing = AutoBearing.Value / 100;
            AutoHeight = (Conversion.TwoByteToUShort(bytes, start + 9));
            AutoHeight = AutoHeight.Value / 100;
            ManualBearing = (Conversion.TwoByteToUShort(bytes, start + 11));
            ManualBearing = ManualBearing.Value / 100; 
            ManualHeight = (Conversion.TwoByteToUShort(bytes, start + 13));
            ManualHeight = ManualHeight.Value / 100;

            // 65535 / 100 yields the same double as the literal 655.35, so this exact comparison
            // does catch the missing-value marker.
            if (AutoBearing == 655.35) { AutoBearing = null; }
            if (AutoHeight == 655.35) { AutoHeight = null; }
            if (ManualBearing == 655.35) { ManualBearing = null; }
            if (ManualHeight == 655.35) { ManualHeight = null; }
            return true;
        }
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailyBasic; }
        }
    }
}
