/*
 * Defines the abstract base for records decoded from raw logger data, plus the factory that picks
 * the subclass. DecodeBytes reads a type code from the third byte of a record and builds the
 * matching subclass. It then has that subclass's FromBytes fill it from the array, returning null
 * when the code is unknown or parsing fails. ByteLength gives the byte size per type, and AddCrc
 * writes a checksum into the first two bytes of an array. CompareTo orders records by TimeStamp so
 * collections of them sort chronologically.
 */
using System;
using System.Text;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;
using BELMETO.Common.ByteUtils;
using static Belmeto.Logger.Parser.SymphoniePro.RawFileReader;

namespace Belmeto.Logger.Parser.SymphoniePro
{
	[Serializable]
	public abstract class DataPoint : IComparable<DataPoint>
	{
		public abstract DateTime TimeStamp { get; set; }

		public static readonly DateTime EpochTime = new DateTime(1970, 1, 1);

		/// <summary>
		/// Values after SVAnemometer count up by one, from SVTotalizer 25 to SVRemoteComm 32. The
		/// Daily types are 100 plus a six-bit code, matching DecodeBytes adding 100 for type bytes
		/// with both top bits set.
		/// </summary>
		public enum DATAPOINTTYPES : byte
		{
			SVAnemometer = 24,
			SVTotalizer,
			SVGeneric,
			SVVane,
			SVSimple,
			SVDiagnostic,
			SVGenericRaw,
			SVAnemRaw,

			SVRemoteComm,

            SVSerialTotalizer = 34,

            // extended elements
            DailySVLogger = 100 + 7,
			DailySVAnalogChannel = 100 + 8,
			DailySVDigitalChannel = 100 + 9,
			DailyDiagnostic = 100 + 10,
			DailyCalculatedChannel = 100 + 11,
            DailySerialChannel = 100 + 12,
        }

		/// <summary>
		/// Byte sizes per record type; ByteLength returns the same numbers keyed by DATAPOINTTYPES
		/// instead, so a size change must be made in both places.
		/// </summary>
		public enum DATAPOINTLENGTHS : ushort
		{
			SVAnemometer = 20,
			SVTotalizer = 10,
            SVSerialTotalizer = 11,
			SVGeneric = 16,
			SVVane = 14,
			SVSimple = 10,
			SVDiagnostic = 33,
			SVGenericRaw = 133,
			SVAnemRaw = 148,

			SVRemoteComm = 155,

			SVCalcaulated = 16, // It is a generic data point
			SVCalcaulatedRaw = 133, // It is a generic raw data point

			DailySVLogger = 142,
			DailySVAnalogChannel = 69,
			DailySVDigitalChannel = 56,
			DailySVDiagnostic = 8,
			DailySVCalculatedChannel = 58,
            DailySerialChannel = 83
		}

		public enum DATAPOINTEXTENDEDLENGTHS : ushort
		{
			DailySVAnalogChannelExtended = 18,
			DailySVDigitalChannelExtended = 1,
			SensorSpecific = 16
		}

		public string ToXML()
		{
			return ToXML(0);
		}
	    public ushort ParentOrder;
		public uint RawStart;
		public uint RawLength;

		/// <summary>
		/// Moves the package timestamp forward by whole 10-minute steps: intervals 3 adds 30
		/// minutes, and a byte caps the offset at 2550 minutes.
		/// </summary>
		protected static DateTime DateFrom10Min(IPackage pkg, byte intervals)
		{
			return pkg.TimeStamp.AddMinutes(10 * intervals);
		}

		/// <summary>
		/// Moves forward by 2-second steps; the ushort allows up to 131070 seconds.
		/// </summary>
		protected static DateTime DateFrom2Sec(IPackage pkg, ushort intervals)
		{
			return pkg.TimeStamp.AddSeconds(2 * intervals);
		}

        internal bool FromBytes(byte[] Bytes, IPackage pkg)
        {
            return FromBytes(Bytes, pkg, 0);
        }

        /// <summary>
        /// Decodes a record at index 0 with the extended daily flag off.
        /// </summary>
        public static DataPoint DecodeBytes(byte[] Bytes, IPackage pkg) { return DecodeBytes(Bytes, pkg, 0, false); }

        public static DataPoint DecodeBytes(byte[] bytes, IPackage pkg, int start, bool isExtendedDailyChannel = false)
        {
            // The low six bits give the type code, and when both top bits are set 100 is added to
            // reach the Daily range. So 199 gives 7 + 100, DailySVLogger, while 24 gives
            // SVAnemometer; top-bit values 1 or 2 leave the code unchanged.
            int type = bytes[start+2] % 64;
            if ((bytes[start+2] / 64) == 3)
                type += 100;

            DataPoint dp;
            switch ((DATAPOINTTYPES)type)
            {
                case DATAPOINTTYPES.SVAnemometer:
                    dp = new AnemometerDataPoint();
                    break;
                case DATAPOINTTYPES.SVTotalizer:
                    dp = new TotalizerDataPoint();
                    break;
                case DATAPOINTTYPES.SVSerialTotalizer:
                    dp = new SerialTotalizerDataPoint();
                    break;
                case DATAPOINTTYPES.SVGeneric:
                    dp = new GenericDataPoint();
                    break;
                case DATAPOINTTYPES.SVVane:
                    dp = new VaneDataPoint();
                    break;
                case DATAPOINTTYPES.SVSimple:
                    dp = new SimpleDataPoint();
                    break;
                case DATAPOINTTYPES.SVDiagnostic:
                    dp = new DiagnosticDataPoint();
                    break;
                case DATAPOINTTYPES.SVGenericRaw:
                    dp = new GenericRawDataPoint();
                    break;
                case DATAPOINTTYPES.SVAnemRaw:
                    dp = new AnemometerRawDataPoint();
                    break;
                case DATAPOINTTYPES.SVRemoteComm:
                    dp = new RemoteCommunicationDataPoint();
                    break;
                case DATAPOINTTYPES.DailySVLogger:
                    dp = new DailySVLogger();
                    break;
                // Only the analog and digital daily channels receive isExtendedDailyChannel, and
                // it is set before FromBytes is called below.
                case DATAPOINTTYPES.DailySVAnalogChannel:
                    dp = new DailyAnalogChannel();
                    ((DailyAnalogChannel)dp).IsExtendedDailyChannel = isExtendedDailyChannel;
                    break;
                case DATAPOINTTYPES.DailySVDigitalChannel:
                    dp = new DailyDigitalChannel();
                    ((DailyDigitalChannel)dp).IsExtendedDailyChannel = isExtendedDailyChannel;
                    break;
                case DATAPOINTTYPES.DailySerialChannel:
                    dp = new DailySerialChannel();
                    break;
                case DATAPOINTTYPES.DailyDiagnostic:
                    dp = new DailyDiagnostic();
                    break;
                case DATAPOINTTYPES.DailyCalculatedChannel:
                    dp = new DailyCalculatedChannel();
                    break;
                // Unknown codes give null without reading any further bytes.
                default:
                    dp = null;
                    break;
            }

			// A subclass whose FromBytes returns false becomes a null result, so callers see null
			// for both unknown and rejected records.
			if ((dp != null) && (!dp.FromBytes(bytes, pkg, start)))
                return null;
            
            return dp;
        }

        /// <summary>
        /// Unlisted types return 0 instead of a size.
        /// </summary>
        public static int ByteLength(DataPoint.DATAPOINTTYPES DataPointType, IPackage pkg)
        {
            int result;
            switch (DataPointType)
            {
                case DATAPOINTTYPES.SVAnemometer:
                    result = 20;
                    break;
                case DATAPOINTTYPES.SVTotalizer:
                    result = 10;
                    break;
                case DATAPOINTTYPES.SVSerialTotalizer:
                    result = 11;
                    break;
                case DATAPOINTTYPES.SVGeneric:
                    result = 16;
                    break;
                case DATAPOINTTYPES.SVVane:
                    result = 14;
                    break;
                case DATAPOINTTYPES.SVSimple:
                    result = 10;
                    break;
                case DATAPOINTTYPES.SVDiagnostic:
                    result = 33;
                    break;
                case DATAPOINTTYPES.SVGenericRaw:
                    result = 133;
                    break;
                case DATAPOINTTYPES.SVAnemRaw:
                    result = 148;
                    break;
                case DATAPOINTTYPES.SVRemoteComm:
                    result = 155;
                    break;
                case DATAPOINTTYPES.DailySVLogger:
                    result = 142;
                    break;
                case DATAPOINTTYPES.DailySVAnalogChannel:
                    result = 69;
                    break;
                case DATAPOINTTYPES.DailySVDigitalChannel:
                    result = 56;
                    break;
                case DATAPOINTTYPES.DailyDiagnostic:
                    result = 8;
                    break;
                case DATAPOINTTYPES.DailySerialChannel:
                    result = 83;
                    break;
                case DATAPOINTTYPES.DailyCalculatedChannel:
                    result = 58;
                    break;
                default:
                    return 0;
            }
            return result;
        }



		/// <summary>
		/// Passes index 2 and the last index to CalculateCrc, then writes the result into bytes 0
		/// and 1, high byte first on a little-endian host.
		/// </summary>
		internal static void AddCrc(ref byte[] bytes)
		{
			byte[] Crc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(bytes, 2, (bytes.Length - 1)));
			bytes[0] = Crc[1];
			bytes[1] = Crc[0];
		}

		public abstract byte[] ToBytes();
		public abstract string ToXML(int Indent);
		public abstract string ToColumnHeaders();
		public abstract string ToColumnData();
		public abstract DATAPOINTTYPES DataPointType { get; }

		internal abstract bool FromBytes(byte[] Bytes, IPackage pkg, int Start);

		/// <summary>
		/// Compares only TimeStamp, so records from different channels at the same instant compare
		/// equal; other is dereferenced, so it must not be null.
		/// </summary>
		public int CompareTo(DataPoint other)
		{
            return this.TimeStamp.CompareTo(other.TimeStamp);
		}
	}
}
