/*
 * Decodes a single accelerometer reading of three signed axis values in milli-g with its
 * timestamp. It renders the reading as XML or as one CSV row whose columns match ToColumnHeaders.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    using System;
    using System.Text;
    using Belmeto.SymProCommon;

    public class Accelerometer : DataPoint
    {

        public Int16 XAxisInMg;
        public Int16 YAxisInMg;
        public Int16 ZAxisInMg;

        public Accelerometer()
        {
            
        }
        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();
            sb.Append(XmlLines.Line("<Accelerometer>", Indent));
            sb.Append(XmlLines.Line("<TimeStamp>{0}</TimeStamp>", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(XmlLines.Line("<XAxisInMg>{0}</XAxisInMg>", Indent + 1, XAxisInMg.ToString()));
            sb.Append(XmlLines.Line("<YAxisInMg>{0}</YAxisInMg>", Indent + 1, YAxisInMg.ToString()));
            sb.Append(XmlLines.Line("<ZAxisInMg>{0}</ZAxisInMg>", Indent + 1, ZAxisInMg.ToString()));
            sb.Append(XmlLines.Close("</Accelerometer>", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,XAxisInMg,YAxisInMg,ZAxisInMg";
        }

        public override string ToColumnData()
        {
            // Whole-second timestamp, so any milliseconds in TimeStamp are not shown.
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + XAxisInMg + "," + YAxisInMg + "," + ZAxisInMg;
        }


        /// <summary>
        /// Returns false when the record's ByteLength would pass the end of the buffer. The
        /// timestamp is read at index + 3 and the X, Y and Z values at 7, 9 and 11. Each unsigned
        /// 16-bit value is cast to Int16, so 65436 becomes -100 mg.
        /// </summary>
        internal override Boolean SetValues(Byte[] bytes, Package pkg, Int32 index)
        {
            RawStart = (UInt32)index;
            RawLength = (UInt32)DataPoint.ByteLength(DataPointType, pkg);
            if (index + RawLength > bytes.Length) return false;
            TimeStamp = Conversion.FourByteToDate(bytes, 3 + index);
            XAxisInMg = (Int16)Conversion.TwoByteToUShort(bytes, 7 + index);
            YAxisInMg = (Int16)Conversion.TwoByteToUShort(bytes, 9 + index);
            ZAxisInMg = (Int16)Conversion.TwoByteToUShort(bytes, 11 + index);
            return true;

        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get
            {
                return DATAPOINTTYPES.Accelerometer;
            }
        }
    }
}
