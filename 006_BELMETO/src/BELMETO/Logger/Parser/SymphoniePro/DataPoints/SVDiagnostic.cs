/*
 * Decodes an SV diagnostic record of thirteen scaled two-byte readings: a board temperature
 * followed by four triples of average, minimum and maximum. ParsePayload reads them consecutively
 * from offsets 7 to 32 and scales each. ToXML and ToColumnData format them in that same order, so
 * any new value must be added to the parse, the XML, the header and the data row together.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class SVDiagnostic : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.SVDiagnostic; } // Child class return type here
		}
		// SVDiagnostic

		public double BoardTemp;        // y = (x/100)
		public double Batt12VAvg;				// y = (x/1000)
		public double Batt12VMin;				// y = (x/1000)
		public double Batt12VMax;				// y = (x/1000)
		public double SensorCurr12VAvg;	// y = (x/10)
		public double SensorCurr12VMin;	// y = (x/10)
		public double SensorCurr12VMax;	// y = (x/10)
		public double Batt2VAvg;				// y = (x/1000)
		public double Batt2VMin;				// y = (x/1000)
		public double Batt2VMax;			  // y = (x/1000)
		public double SensorCurr5VAvg;	// y = (x/10)
		public double SensorCurr5VMin;	// y = (x/10)
		public double SensorCurr5VMax;	// y = (x/10)
		
		public SVDiagnostic()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      // Numbers here use the current culture's format, unlike ToColumnData.
      Builder.Append(Tag.Open("SVDiagnostic", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("BoardTemp", Indent + 1, BoardTemp.ToString()));
      Builder.Append(Tag.WithValue("Batt12VAvg", Indent + 1, Batt12VAvg.ToString()));
      Builder.Append(Tag.WithValue("Batt12VMin", Indent + 1, Batt12VMin.ToString()));
      Builder.Append(Tag.WithValue("Batt12VMax", Indent + 1, Batt12VMax.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr12VAvg", Indent + 1, SensorCurr12VAvg.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr12VMin", Indent + 1, SensorCurr12VMin.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr12VMax", Indent + 1, SensorCurr12VMax.ToString()));
      Builder.Append(Tag.WithValue("Batt2VAvg", Indent + 1, Batt2VAvg.ToString()));
      Builder.Append(Tag.WithValue("Batt2VMin", Indent + 1, Batt2VMin.ToString()));
      Builder.Append(Tag.WithValue("Batt2VMax", Indent + 1, Batt2VMax.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr5VAvg", Indent + 1, SensorCurr5VAvg.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr5VMin", Indent + 1, SensorCurr5VMin.ToString()));
      Builder.Append(Tag.WithValue("SensorCurr5VMax", Indent + 1, SensorCurr5VMax.ToString()));
      Builder.Append(Tag.Close("SVDiagnostic", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      // There are fourteen columns, TimeStamp first, in the order ToColumnData joins them.
      return "TimeStamp,BoardTemp,Batt12VAvg,Batt12VMin,Batt12VMax,SensorCurr12VAvg,SensorCurr12VMin,SensorCurr12VMax,Batt2VAvg,Batt2VMin,Batt2VMax,SensorCurr5VAvg,SensorCurr5VMin,SensorCurr5VMax";
    }
    public override string ToColumnData()
    {
      // Each value uses the invariant culture so decimals come out with '.', which leaves the
      // comma free to act as the column separator.
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + BoardTemp.ToString(CultureInfo.InvariantCulture) + "," + Batt12VAvg.ToString(CultureInfo.InvariantCulture) + "," + Batt12VMin.ToString(CultureInfo.InvariantCulture) + "," + Batt12VMax.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr12VAvg.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr12VMin.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr12VMax.ToString(CultureInfo.InvariantCulture) + "," + Batt2VAvg.ToString(CultureInfo.InvariantCulture) + "," + Batt2VMin.ToString(CultureInfo.InvariantCulture) + "," + Batt2VMax.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr5VAvg.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr5VMin.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr5VMax.ToString(CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Returns false before decoding if the start plus the type's byte length exceeds the array.
    /// The reads below run through offset 32, so that length must be at least 33.
    /// </summary>
    internal override bool ParsePayload(byte[] RawArray, Package RawPackage, int RawArrayStartLocation)
		{
			RawStart = (UInt32)RawArrayStartLocation;
			RawLength = (UInt32)ByteLength(DataPointType, RawPackage);

			if (RawArrayStartLocation + RawLength > RawArray.Length)
			{
				return false;
			}
	
			// The timestamp occupies offsets 3 to 6, so the readings start at 7.
			TimeStamp = Conversion.FourByteToDate(RawArray, RawArrayStartLocation + 3);

			// SVDiagnostic
			BoardTemp = (Conversion.TwoByteToShort(RawArray, RawArrayStartLocation +  7) / 100.0);
			// These readings divide by 1000, so raw 12450 gives 12.45.
			Batt12VAvg = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation +  9) / 1000.0);
			Batt12VMin = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 11) / 1000.0);
			Batt12VMax = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 13) / 1000.0);
			// These readings divide by 10, so raw 125 gives 12.5.
			SensorCurr12VAvg = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 15) / 10.0);
			SensorCurr12VMin = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 17) / 10.0);
			SensorCurr12VMax = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 19) / 10.0);
			// Offsets 21 to 25 repeat the 1000 scaling for the second triple of this kind.
			Batt2VAvg = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 21) / 1000.0);
			Batt2VMin = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 23) / 1000.0);
			Batt2VMax = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 25) / 1000.0);
			// The last triple at offsets 27, 29 and 31 uses the 10 scaling, and its final byte is
			// offset 32.
			SensorCurr5VAvg = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 27) / 10.0);
			SensorCurr5VMin = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 29) / 10.0);
			SensorCurr5VMax = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 31) / 10.0);
		
			return true;
		}
	}
}
