/*
 * Decodes a raw calculated-channel record of up to 60 two-byte counts taken at a fixed interval,
 * keeping each count unscaled. ParsePayload builds the start time, interval, channel and Count
 * array. ToColumnData turns them into one CSV row per count, while ToXML shows only the first
 * three. Both read Count, so they need a successful parse.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
  public class SVCalculatedRaw : SVChannel
  {
    public override DATAPOINTTYPES DataPointType
    {
      // The type reported is SVGenericRaw, and ParsePayload passes that type to ByteLength.
      get { return DATAPOINTTYPES.SVGenericRaw; } // Child class return type here
    }
    // SVCalculatedRaw
    public UInt16 SampleRateMs;

    public UInt16[] Count;  // Raw count, no conversion to math.

    public SVCalculatedRaw()
    {
    }

    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("SVCalcRaw", Indent));

      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      // With fewer than three counts only the channel is written, so Count is never indexed past
      // its end.
      if (Count.Length >= 3)
      {
        Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
        Builder.Append(Tag.WithValue("FirstSpin", Indent + 1, Count[0].ToString()));
        Builder.Append(Tag.WithValue("SecondSpin", Indent + 1, Count[1].ToString()));
        Builder.Append(Tag.WithValue("ThirdSpin", Indent + 1, Count[2].ToString()));
        Builder.Append(Tag.WithValue("Unused", Indent + 1, "unused"));
      }
      else
      {
        Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
      }
      Builder.Append(Tag.Close("SVCalcRaw", Indent));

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
        // Count i is stamped TimeStamp plus SampleRateMs times i, and no newline follows the last
        // row.
        Builder.Append(TimeStamp.AddMilliseconds(SampleRateMs * i).ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + Channel + "," + Count[i]);
        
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
    
      // SVCalculatedRaw
     
      SampleRateMs = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 9);
      Channel = RawArray[RawArrayStartLocation + 11];

      int CountCount = RawArray[RawArrayStartLocation + 12];

      // More than 60 counts rejects the record. Sixty counts at two bytes each, per the 13 + i * 2
      // offset, occupy 120 bytes from offset 13.
      if (CountCount > 60)
      {
        return false;
      }

      Count = new UInt16[CountCount];
      for (int i = 0; i < CountCount; i++)
      {
        Count[i] = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 13 + (i * 2));
      }

      return true;
    }
  }
}
