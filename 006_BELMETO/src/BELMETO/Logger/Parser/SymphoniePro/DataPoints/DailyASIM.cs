/*
 * Decodes a daily record for an attached sensor. The record holds a four-byte mode word, auto and
 * manual bearing and height, a scale and offset packed into 20-bit fields, and two text fields for
 * the attached serial number and name. ParsePayload takes the timestamp from the parent package
 * rather than from the record bytes. The XML and CSV methods then render the decoded fields.
 * Bearings and heights are nullable, so a raw all-ones value is reported as blank instead of as a
 * number.
 */
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailyASIM:DataPoint
    {
        /// <summary>
        /// In the CSV row this prints as 0x followed by eight upper-case hex digits; for example,
        /// 26 becomes 0x0000001A.
        /// </summary>
        public uint Mode;
        public double? AutoBearing;
        public double? AutoHeight;
        public double? ManualBearing;
        public double? ManualHeight;
        
        public double Scale;
        public double Offset;

        public string AttachedSN;
        public string AttachedName;
        public DailyASIM()
            : base()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(StringExt.AddIndentXml("<DailyASIM>", Indent));
            Result.Append(StringExt.AddIndentXml("<TimeStamp>" + TimeStamp.ToString("yyMMdd_ddd HH:mm") + "</TimeStamp>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Mode>" + Mode.ToString() + "</Mode>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoBearing>" + AutoBearing.ToString() + "</AutoBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AutoHeight>" + AutoHeight.ToString() + "</AutoHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualBearing>" + ManualBearing.ToString() + "</ManualBearing>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<ManualHeight>" + ManualHeight.ToString() + "</ManualHeight>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Scale>" + Scale.ToString() + "</Scale>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<Offset>" + Offset.ToString() + "</Offset>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AttachedSN>" + AttachedSN.ToString() + "</AttachedSN>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<AttachedName>" + AttachedName.ToString() + "</AttachedName>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("</DailyASIM>", Indent));
            return Result.ToString();
        }
        public override string ToColumnHeaders()
        {
            return "TimeStamp,mode,autoV,autoH,manV,manH,scale,offset,attSN,attName";
        }
        public override string ToColumnData()
        {
            // A null bearing or height prints as an empty field, so the row keeps the header's ten
            // columns. Numbers use the invariant culture, so the decimal separator is always a
            // point and never clashes with the comma delimiter.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + ", 0x" + Mode.ToString("X8") + "," + AutoBearing?.ToString(CultureInfo.InvariantCulture) + "," + AutoHeight?.ToString(CultureInfo.InvariantCulture) + "," + ManualBearing?.ToString(CultureInfo.InvariantCulture) + "," + ManualHeight?.ToString(CultureInfo.InvariantCulture) + "," + Scale.ToString(CultureInfo.InvariantCulture) + "," + Offset.ToString(CultureInfo.InvariantCulture) + "," + AttachedSN + "," + AttachedName;
        }
        internal override bool ParsePayload(byte[] bytes, Parser.SymphoniePro.Package parentPackage, int start)
        {
            //Update Length
            RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, parentPackage);
            // A record that would run past the buffer is rejected with false before any payload
            // field is assigned.
            if (start + RawLength > bytes.Length) //Too long?
            {
                return false;
            }
            //Load remainder as correct type of DataPoint
            TimeStamp = parentPackage.TimeStamp;
            // The mode word occupies bytes start+3 to start+6; the record's first three bytes are
            // not read here.
            Mode = Conversion.FourByteToUInt(bytes, start + 3);
            AutoBearing = (Conversion.TwoByteToUShort(bytes, start + 7));
            // The raw value is in hundredths, and dividing the double by 100 keeps the fraction;
            // for example, raw 12345 gives 123.45.
            AutoBearing = AutoBearing.Value / 100;
            AutoHeight = (Conversion.TwoByteToUShort(bytes, start + 9));
            AutoHeight = AutoHeight.Value / 100;
            ManualBearing = (Conversion.TwoByteToUShort(bytes, start + 11));
            ManualBearing = ManualBearing.Value / 100;
            ManualHeight = (Conversion.TwoByteToUShort(bytes, start + 13));
            ManualHeight = ManualHeight.Value / 100;

            // 655.35 is the raw maximum 65535 divided by 100; it marks a missing value, which
            // becomes null and prints empty.
            if (AutoBearing == 655.35) { AutoBearing = null; }
            if (AutoHeight == 655.35) { AutoHeight = null; }
            if (ManualBearing == 655.35) { ManualBearing = null; }
            if (ManualHeight == 655.35) { ManualHeight = null; }

            // Scale and offset share the five bytes start+15 to start+19 as two 20-bit fields, one
            // at bit 0 and one at bit 20. Each is divided by 100000, so a raw 100000 gives 1.0.
            Scale = (Conversion.BitPackToUInt(bytes, start + 15, 0, 20) / 100000.0);
            Offset = (Conversion.BitPackToUInt(bytes, start + 15, 20, 20) / 100000.0);
            // The serial number is read from the region between start+20 and start+34, and the
            // name from the region between start+35 and start+55.
            AttachedSN = Conversion.BytesNullToStr(bytes, start + 20, start + 34);
            AttachedName = Conversion.BytesNullToStr(bytes, start + 35, start + 55);
            return true;
        }
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailyASIM; }
        }
    }
}
