/*
 * Decodes one raw anemometer record from a package byte buffer and renders it as XML or as CSV
 * text. The record holds a four-byte timestamp, a sampling interval in seconds and 100 one-byte
 * counts. ParsePayload must succeed first, because the output methods read the TimeStamp, Interval
 * and Count fields that it fills.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class AnemRaw : DataPoint
    {
        /// <summary>
        /// Seconds between consecutive counts. ToColumnData multiplies it by the sample index to
        /// give each row its own time.
        /// </summary>
        private byte Interval;
        public byte[] Count;
        public AnemRaw()
            : base()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(StringExt.AddIndentXml("<AnemRaw>", Indent));
            Result.Append(StringExt.AddIndentXml("<TimeStamp>" + TimeStamp.ToString("yyMMdd_ddd HH:mm") + "</TimeStamp>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("</AnemRaw>", Indent));
            return Result.ToString();
        }
        public override string ToColumnHeaders()
        {
            return "TimeStamp,1/2/4Sec";
        }
        public override string ToColumnData()
        {
            StringBuilder Result = new StringBuilder();
            // Writes one line per count. For example, with Interval 2 and TimeStamp 10:00:00, the
            // rows run 10:00:00, 10:00:02 … 10:03:18 for i = 0..99, and there is no newline after
            // the last row.
            for (int i = 0; i < 100; i++)
            {
                Result.Append(TimeStamp.AddSeconds(Interval * i).ToString("yyyy-MM-dd HH:mm:ss") + "," + Count[i].ToString());
                if (i < 99)
                {
                    Result.Append(System.Environment.NewLine);
                }
            }
            return Result.ToString();
        }
        internal override bool ParsePayload(byte[] bytes, Parser.SymphoniePro.Package parentPackage, int start)
        {
            //Update Length
            RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, parentPackage);
            // If the declared record length runs past the buffer, the method returns false before
            // any payload byte is read, though RawStart and RawLength are already set.
            if (start + RawLength > bytes.Length) //Too long?
            {
                return false;
            }
            //Load remainder as correct type of DataPoint
            TimeStamp = Conversion.FourByteToDate(bytes, start + 3);
            Interval = bytes[start + 7]; //Interval in seconds
            Count = new byte[100];
            for (int i = 0; i < 100; i++)
            {
                // The counts occupy bytes start+8 through start+107, directly after the interval
                // byte at start+7.
                Count[i] = bytes[start + 8 + i];
            }
            return true;
        }
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get {  return DataPoint.DATAPOINTTYPES.AnemRaw; }
        }
    }
}
