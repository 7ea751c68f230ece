/*
 * Decodes a record holding a four-byte timestamp and a single one-byte tip count, and renders it
 * as XML or as one CSV row matching ToColumnHeaders. ParsePayload fills the fields that the output
 * methods read.
 */
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class BSIM:DataPoint
    {
        public byte TipCount;
        public BSIM()
            : base()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(StringExt.AddIndentXml("<BSIM>", Indent));
            Result.Append(StringExt.AddIndentXml("<TimeStamp>" + TimeStamp.ToString("yyMMdd_ddd HH:mm") + "</TimeStamp>", Indent + 1));
            Result.Append(StringExt.AddIndentXml("<TipCount>" + TipCount.ToString() + "</TipCount>",Indent+1));
            Result.Append(StringExt.AddIndentXml("</BSIM>", Indent));
            return Result.ToString();
        }
        public override string ToColumnHeaders()
        {
            return "TimeStamp,TipCount";
        }
        public override string ToColumnData()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," + TipCount;
        }
        internal override bool ParsePayload(byte[] bytes, Parser.SymphoniePro.Package parentPackage, int start)
        {
            //Update Length
            RawStart = (uint)start;
            RawLength = (uint)ByteLength(DataPointType, parentPackage);
            // If the record runs past the buffer, the method returns false before the timestamp or
            // count is read, though RawStart and RawLength are already updated.
            if (start + RawLength > bytes.Length) //Too long?
            {
                return false;
            }
            //Load remainder as correct type of DataPoint
            TimeStamp = Conversion.FourByteToDate(bytes, start + 3);
            // The count is a single byte, so one record can report 0 to 255 tips.
            TipCount = bytes[start + 7];
            return true;
        }
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.BSIM; }
        }
    }
}
