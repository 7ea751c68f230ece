/*
 * Decodes a raw accelerometer record of forty X, Y, Z samples that share one start time and a
 * fixed spacing. It renders the record as XML or as CSV text. SetValues fills the fields from a
 * byte buffer, and the output methods depend on it having run, because the sample arrays are
 * created only there.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    using System;
    using System.Globalization;
    using System.Text;
    using Belmeto.SymProCommon;

    public class AccelRaw : DataPoint
    {
        /// <summary>
        /// Read from the record; only its millisecond remainder is added to TimeStamp.
        /// </summary>
        UInt32 RelativeTimeMsec;
        UInt32 SampleDeltaMsec;
        public Int16[] X;
        public Int16[] Y;
        public Int16[] Z;
        public AccelRaw()
        {

        }
        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();
            sb.Append(XmlLines.Line("<AccelRaw>", Indent));
            sb.Append(XmlLines.Line("<TimeStamp>{0}</TimeStamp>", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(XmlLines.Line("<SampleDeltaMsec>{0}</SampleDeltaMsec>", Indent + 1, SampleDeltaMsec.ToString()));
            sb.Append(XmlLines.Line("<RelativeTimeMsec>{0}</RelativeTimeMsec>", Indent + 1, RelativeTimeMsec.ToString()));
            sb.Append(XmlLines.Close("</AccelRaw>", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,X[0],Y[0],Z[0],.....,X[39],Y[39],Z[39]";
        }

        public override string ToColumnData()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < 40; i++)
            {
                // Each row's time is the record time plus i sample deltas; with a delta of 25 ms,
                // row 39 is 975 ms later. Rows are joined by newlines, with none after the last.
                sb.Append(TimeStamp.AddMilliseconds(SampleDeltaMsec*i).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "," + X[i] + "," + Y[i] + "," + Z[i] );
                if (i < 39) sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Returns false without reading when a record of ByteLength bytes would run past the
        /// buffer. From index, the timestamp is at 3, the sample delta at 7 and the relative time
        /// at 11. Samples start at 15, six bytes each, so sample 39 ends at index + 254.
        /// </summary>
        internal override Boolean SetValues(Byte[] bytes, Package pkg, Int32 index)
        {
            RawStart = (UInt32)index;
            RawLength = (UInt32)DataPoint.ByteLength(DataPointType, pkg);
            if (index + RawLength > bytes.Length) return false;
            TimeStamp = Conversion.FourByteToDate(bytes, 3 + index);
            SampleDeltaMsec = Conversion.FourByteToUInt(bytes,7 + index);
            RelativeTimeMsec = Conversion.FourByteToUInt(bytes, 11 + index);
            // Adds only the sub-second part; for example, a relative time of 12345 adds 345 ms.
            TimeStamp = TimeStamp.AddMilliseconds(RelativeTimeMsec % 1000);

            X = new Int16[40];
            Y = new Int16[40];
            Z = new Int16[40];

            for (int i = 0; i < 40; i++)
            {
                    // The unsigned 16-bit value is cast to Int16, so raw values above 32767 read
                    // as negative; for example, 65535 becomes -1.
                    X[i] = (Int16)Conversion.TwoByteToUShort(bytes, index+  6 * i + 15);
                    Y[i] = (Int16)Conversion.TwoByteToUShort(bytes, 2 + index + 6 * i + 15);
                    Z[i] = (Int16)Conversion.TwoByteToUShort(bytes, 4 + index + 6 * i + 15);

            }
            return true;
        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.AccelRaw; }
        }
    }
}
