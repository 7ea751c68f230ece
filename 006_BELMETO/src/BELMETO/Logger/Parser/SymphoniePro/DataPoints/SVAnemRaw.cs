/*
 * Decodes a raw SV anemometer record holding up to 60 packed 18-bit counts taken at a fixed
 * interval, and expands them into one CSV row per sample. ParsePayload builds a
 * millisecond-precise start time, the interval, the channel and the Count array. ToColumnData then
 * stamps sample i at the start time plus i intervals, so it needs a successful parse first.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class SVAnemRaw : SVChannel
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.SVAnemRaw; } // Child class return type here
		}
		// SVAnemRaw

		public UInt16 SampleRateMs;
		public double[] Count;      // 18 bits, y =(x) / 100
		
		public SVAnemRaw()
		{
		}
		public override string ToXML(int Indent)
		{
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("SVAnemRaw", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
      Builder.Append(Tag.Close("SVAnemRaw", Indent));

      return Builder.ToString();
		}
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Channel,Count";
    }
    public override string ToColumnData()
    {
      StringBuilder Builder = new StringBuilder();

      for (int i = 0; i < Count.Length; i++)
      {
        // With SampleRateMs 250, sample 3 is stamped TimeStamp plus 750 ms. Rows are joined by
        // newlines, with none after the last.
        Builder.Append(this.TimeStamp.AddMilliseconds(this.SampleRateMs * i).ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + this.Channel + "," + this.Count[i].ToString(CultureInfo.InvariantCulture));

        if (i < Count.Length - 1) Builder.Append(Environment.NewLine);
      }

      return Builder.ToString();
    }

    internal override bool ParsePayload(byte[] RawArray, Package RawPackage, int RawArrayStartLocation)
    {
      RawStart = (UInt32)RawArrayStartLocation;
      RawLength = (UInt32)ByteLength(DataPointType, RawPackage);

      if (RawArrayStartLocation + RawLength > RawArray.Length)
      {
        return false;
      }

      // The four-byte time at offset 3 is refined by the two-byte millisecond value at offset 7.
      TimeStamp = Conversion.FourByteToDate(RawArray, RawArrayStartLocation + 3).AddMilliseconds(Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 7));

      // SVAnemRaw
      SampleRateMs = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 9);
      // The channel byte is stored zero-based; adding one turns raw 0 into channel 1.
      Channel = (byte)(Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 11, 0, 8) + 1);

			int CountCount = RawArray[RawArrayStartLocation + 12];

			// A count above 60 makes the record invalid and leaves Count unset. Sixty counts of 18
			// bits fill 1080 bits, which is 135 bytes from offset 13.
			if (CountCount > 60)
			{
				return false;
			}

      Count = new double[CountCount];
			for (int i = 0; i < CountCount; i++)
			{
        Count[i] = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 13, (18 * i), 18) / 100.0;
			}

      return true;
    }

  }
}
