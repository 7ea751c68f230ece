/*
 * Decodes the older anemometer record layout, four unsigned 16-bit statistics in hundredths plus a
 * timestamp. It renders the record as XML or as a CSV row.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    using System;
    using System.Globalization;
    using System.Text;
    using Belmeto.SymProCommon;

    public class AnemometerOld : DataPoint
    {

        public Double Average;
        public Double SD;
        public Double Minimum;

        public Double Maximum;

        public AnemometerOld()
        {
        }
        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();
            sb.Append(XmlLines.Line("<AnemometerOld>", Indent));
            sb.Append(XmlLines.Line("<TimeStamp>{0}</TimeStamp>", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(XmlLines.Line("<Average>{0}</Average>", Indent + 1, Average.ToString()));
            sb.Append(XmlLines.Line("<SD>{0}</SD>", Indent + 1, SD.ToString()));
            sb.Append(XmlLines.Line("<Minimum>{0}</Minimum>", Indent + 1, Minimum.ToString()));
            sb.Append(XmlLines.Line("<Maximum>{0}</Maximum>", Indent + 1, Maximum.ToString()));
            sb.Append(XmlLines.Close("</AnemometerOld>", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,Average,SD,Minimum,Maximum";
        }

        public override string ToColumnData()
        {
            // Invariant culture keeps '.' as the decimal separator, so the comma stays an
            // unambiguous column delimiter.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture) ;
        }


        /// <summary>
        /// Returns false if the record length from ByteLength would pass the end of the buffer. The
        /// values follow the timestamp at index + 3: average at 7, maximum at 9, minimum at 11 and
        /// SD at 13. So maximum precedes minimum in the bytes, though the outputs list minimum
        /// first. Each value is divided by 100, so 1234 gives 12.34 and the range is 0 to 655.35.
        /// </summary>
        internal override Boolean SetValues(Byte[] bytes, Package pkg, Int32 index)
        {
            RawStart = (UInt32)index;
            RawLength = (UInt32)DataPoint.ByteLength(DataPointType, pkg);
            if (index + RawLength > bytes.Length) return false;
            TimeStamp = Conversion.FourByteToDate(bytes, 3 + index);
            Average = Conversion.TwoByteToUShort(bytes, 7 + index)/ 100.0;
            Maximum = Conversion.TwoByteToUShort(bytes, 9 + index) / 100.0;
            Minimum = Conversion.TwoByteToUShort(bytes, 11 + index)/ 100.0;
            SD = Conversion.TwoByteToUShort(bytes, 13 + index)/ 100.0;
            return true;
        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get
            {
                return DATAPOINTTYPES.CupAnemometerOld;
            }
        }
    }

}
