/*
 * Decodes a packed anemometer record into average, standard deviation, minimum, maximum and gust
 * values with a timestamp. It renders the record as XML or as a CSV row.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    using System;
    using System.Globalization;
    using System.Text;
    using Belmeto.SymProCommon;

    public class Anem : DataPoint
    {

        public Double Average;
        public Double SD;
        public Double Minimum;

        public Double Maximum;

        public Double Gust;
        public Anem()
        {
        }
        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();
            sb.Append(XmlLines.Line("<Anem>", Indent));
            sb.Append(XmlLines.Line("<TimeStamp>{0}</TimeStamp>", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(XmlLines.Line("<Average>{0}</Average>", Indent + 1, Average.ToString()));
            sb.Append(XmlLines.Line("<SD>{0}</SD>", Indent + 1, SD.ToString()));
            sb.Append(XmlLines.Line("<Minimum>{0}</Minimum>", Indent + 1, Minimum.ToString()));
            sb.Append(XmlLines.Line("<Maximum>{0}</Maximum>", Indent + 1, Maximum.ToString()));
            sb.Append(XmlLines.Line("<Gust>{0}</Gust>", Indent + 1, Gust.ToString()));
            sb.Append(XmlLines.Close("</Anem>", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,Average,SD,Minimum,Maximum,Gust";
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator, so values never clash with the
        /// comma delimiter; ToXML uses the current culture.
        /// </summary>
        public override string ToColumnData()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture) + "," + Gust.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Returns false when ByteLength bytes from index would overrun the buffer. After the
        /// timestamp at index + 3, one 56-bit field from index + 7 holds the values, by
        /// BitPackToUInt positions. These are a 17-bit average in thousandths, 7-bit minimum and
        /// maximum with no scaling, a 16-bit SD in thousandths and a 9-bit gust in thirds. So the
        /// average tops out at 131.071, minimum and maximum at 127, SD at 65.535 and gust at about
        /// 170.33. For example, a raw average of 12345 gives 12.345, and a raw gust of 30 gives
        /// 10.0.
        /// </summary>
        internal override Boolean SetValues(Byte[] bytes, Package pkg, Int32 index)
        {
            RawStart = (UInt32)index;
            RawLength = (UInt32)DataPoint.ByteLength(DataPointType, pkg);
            if (index + RawLength > bytes.Length) return false;
            TimeStamp = Conversion.FourByteToDate(bytes, 3 + index);
            Average = Conversion.BitPackToUInt(bytes, 7 + index, 0, 17) / 1000.0;
            Minimum = Conversion.BitPackToUInt(bytes, 7 + index, 17, 7);
            Maximum = Conversion.BitPackToUInt(bytes, 7 + index, 24, 7);
            SD = Conversion.BitPackToUInt(bytes, 7 + index, 31, 16) / 1000.0;
            Gust = Conversion.BitPackToUInt(bytes, 7 + index, 47, 9) / 3.0;
            return true;
        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get
            {
                return DATAPOINTTYPES.Anem;
            }
        }
    }

}
