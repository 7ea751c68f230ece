/*
 * Decodes a RadioSession record made of one byte and four two-byte counters, all stored without
 * scaling, and formats them as XML or a CSV row. ParsePayload fills every field from offsets 7 to
 * 15 after the start. The output methods only format those fields, so they show zeros until
 * ParsePayload has run.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class RadioSession : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.RadioSession; } // Child class return type here
		}
		// RadioSession

		public byte RSSI;							  // 1 byte, no conversion
		public UInt16 AckFailures;				// 2 bytes, no conversion
		public UInt16 CCAFailures;				// 2 bytes, no conversion
		public UInt16 TxAttempts;				  // 2 bytes, no conversion
		public UInt16 SessionDurationInSec;	// 2 Bytes, no conversion
		
		public RadioSession()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("RadioSession", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("RSSI", Indent + 1, RSSI.ToString()));
      Builder.Append(Tag.WithValue("AckFailures", Indent + 1, AckFailures.ToString()));
      Builder.Append(Tag.WithValue("CCAFailures", Indent + 1, CCAFailures.ToString()));
      Builder.Append(Tag.WithValue("TxAttempts", Indent + 1, TxAttempts.ToString()));
      Builder.Append(Tag.WithValue("SessionDurationInSec", Indent + 1, SessionDurationInSec.ToString()));
      Builder.Append(Tag.Close("RadioSession", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,RSSI,AckFailures,CCAFailures,TxAttempts,SessionDurationInSec";
    }
    public override string ToColumnData()
    {
      // The counters are appended without a culture argument because they are unsigned whole
      // numbers with no decimal separator.
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + RSSI + "," + AckFailures + "," + CCAFailures + "," + TxAttempts + "," + SessionDurationInSec;
    }

    /// <summary>
    /// This method reads offsets 7 through 15, so the length ByteLength reports for this type must
    /// be at least 16 for the bounds check to cover every read.
    /// </summary>
    internal override bool ParsePayload(byte[] RawArray, Package RawPackage, int RawArrayStartLocation)
		{
			RawStart = (UInt32)RawArrayStartLocation;
			RawLength = (UInt32)ByteLength(DataPointType, RawPackage);

			if (RawArrayStartLocation + RawLength > RawArray.Length)
			{
				return false;
			}
	
			TimeStamp = Conversion.FourByteToDate(RawArray, RawArrayStartLocation + 3);
		
			// RadioSession
			RSSI = RawArray[RawArrayStartLocation + 7];
			AckFailures = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 8);
			CCAFailures = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 10);
			TxAttempts = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 12);
			SessionDurationInSec = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 14);

			return true;
		}
	}
}
