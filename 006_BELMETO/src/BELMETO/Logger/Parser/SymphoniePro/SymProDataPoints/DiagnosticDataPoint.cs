/*
 * Holds one diagnostic record from the logger's binary stream as a packed struct and converts it
 * between raw bytes, scaled doubles, XML and CSV. FromBytes copies a byte slice into the struct.
 * The properties scale its integer fields to doubles and back, and ToBytes packs the struct again
 * with a freshly computed CRC. Every property reads and writes the single _elementStructure field,
 * so a value set through a property is what ToBytes emits.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class DiagnosticDataPoint : DataPoint, IBaseElement<DiagnosticDataPoint.DataPointStructure>
    {
        /// <summary>
        /// Sequential layout with Pack = 1 leaves no padding, so the struct's 33 bytes follow the
        /// field order exactly: 2 CRC bytes, 1 class/type byte, a 4-byte seconds timestamp, a
        /// 2-byte temperature and twelve 2-byte readings. Reordering or resizing a field shifts
        /// every later value.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            public ushort Crc;
            public byte ElementClassAndDataPointType;
            public uint TimeStamp;
            public short BoardTemp;
            public ushort Batt12VAvg;
            public ushort Batt12VMin;
            public ushort Batt12VMax;
            public ushort SensorCurr12VAvg;
            public ushort SensorCurr12VMin;
            public ushort SensorCurr12VMax;
            public ushort Batt2VAvg;
            public ushort Batt2VMin;
            public ushort Batt2VMax;
            public ushort SensorCurr5VAvg;
            public ushort SensorCurr5VMin;
            public ushort SensorCurr5VMax;
        }

        internal DataPointStructure _elementStructure;

        /// <summary>
        /// Presets the class/type byte so a point built in code serializes as a diagnostic data
        /// point; every other field starts at zero.
        /// </summary>
        public DiagnosticDataPoint()
        {
            _elementStructure = new DataPointStructure
                                {
                                    ElementClassAndDataPointType = new ElementClassAndTypeByte(RawFileReader.ElementClass.DataPointElement, DATAPOINTTYPES.SVDiagnostic).ByteValue
                                };
        }

        /// <summary>
        /// Whole seconds since EpochTime; the setter's uint cast drops any fraction, so a time
        /// ending in 05.900 seconds is stored as 05.
        /// </summary>
        public override DateTime TimeStamp
        {
            get
            {
                return EpochTime.AddSeconds(_elementStructure.TimeStamp);
            }
            set
            {
                _elementStructure.TimeStamp = (uint)(value - EpochTime).TotalSeconds;
            }
        }

        /// <summary>
        /// Hundredths in a signed short: raw 2345 reads as 23.45 and raw -150 as -1.50, giving a
        /// range of -327.68 to 327.67.
        /// </summary>
        public double BoardTemp
        {
            get
            {
                return (_elementStructure.BoardTemp / 100.0);
            }
            set
            {
                // Math.Round rounds halves to the nearest even value by default before the cast to
                // short.
                _elementStructure.BoardTemp = (short)Math.Round(value * 100);
            }
        }

        /// <summary>
        /// Thousandths in an unsigned short: raw 12345 reads as 12.345, covering 0 to 65.535. Min,
        /// Max and the 2V battery group use the same scale.
        /// </summary>
        public double Batt12VAvg
        {
            get
            {
                return (_elementStructure.Batt12VAvg / 1000.0);
            }
            set
            {
                _elementStructure.Batt12VAvg = (ushort)Math.Round(value * 1000);
            }
        }

        public double Batt12VMin
        {
            get
            {
                return (_elementStructure.Batt12VMin / 1000.0);
            }
            set
            {
                _elementStructure.Batt12VMin = (ushort)Math.Round(value * 1000);
            }
        }

        public double Batt12VMax
        {
            get
            {
                return (_elementStructure.Batt12VMax / 1000.0);
            }
            set
            {
                _elementStructure.Batt12VMax = (ushort)Math.Round(value * 1000);
            }
        }

        /// <summary>
        /// Tenths in an unsigned short: raw 1234 reads as 123.4, covering 0 to 6553.5. The other
        /// current fields, including the 5V group, use the same scale.
        /// </summary>
        public double SensorCurr12VAvg
        {
            get
            {
                return (_elementStructure.SensorCurr12VAvg / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr12VAvg = (ushort)Math.Round(value * 10);
            }
        }

        public double SensorCurr12VMin
        {
            get
            {
                return (_elementStructure.SensorCurr12VMin / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr12VMin = (ushort)Math.Round(value * 10);
            }
        }

        public double SensorCurr12VMax
        {
            get
            {
                return (_elementStructure.SensorCurr12VMax / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr12VMax = (ushort)Math.Round(value * 10);
            }
        }

        public double Batt2VAvg
        {
            get
            {
                return (_elementStructure.Batt2VAvg / 1000.0);
            }
            set
            {
                _elementStructure.Batt2VAvg = (ushort)Math.Round(value * 1000);
            }
        }

        public double Batt2VMin
        {
            get
            {
                return (_elementStructure.Batt2VMin / 1000.0);
            }
            set
            {
                _elementStructure.Batt2VMin = (ushort)Math.Round(value * 1000);
            }
        }

        public double Batt2VMax
        {
            get
            {
                return (_elementStructure.Batt2VMax / 1000.0);
            }
            set
            {
                _elementStructure.Batt2VMax = (ushort)Math.Round(value * 1000);
            }
        }

        public double SensorCurr5VAvg
        {
            get
            {
                return (_elementStructure.SensorCurr5VAvg / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr5VAvg = (ushort)Math.Round(value * 10);
            }
        }

        public double SensorCurr5VMin
        {
            get
            {
                return (_elementStructure.SensorCurr5VMin / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr5VMin = (ushort)Math.Round(value * 10);
            }
        }

        public double SensorCurr5VMax
        {
            get
            {
                return (_elementStructure.SensorCurr5VMax / 10.0);
            }
            set
            {
                _elementStructure.SensorCurr5VMax = (ushort)Math.Round(value * 10);
            }
        }

        /// <summary>
        /// The struct is returned and taken by value, so editing a field of the returned copy
        /// leaves this point unchanged; assign the whole struct back to apply an edit.
        /// </summary>
        public DataPointStructure ElementStructure
        {
            get
            {
                return _elementStructure;
            }
            set
            {
                _elementStructure = value;
            }
        }

        /// <summary>
        /// RawStart and RawLength are recorded before the bounds check, so they hold the attempted
        /// position even when false is returned.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint)start;
            // The slice length comes from the data point type and package, not from the struct's
            // size.
            RawLength = (uint)ByteLength(DataPointType, pkg);

            // A truncated buffer yields false instead of an exception, and _elementStructure keeps
            // its previous value.
            if (start + RawLength > bytes.Length)
            {
                return false;
            }

            byte[] ElementBytes = bytes.Skip(start).Take((int)RawLength).ToArray();
            _elementStructure = ElementBytes.BytesToStructure<DataPointStructure>();

            return true;
        }

        public override byte[] ToBytes()
        {
            byte[] packageBytes = ElementStructure.StructureToBytes();
            // The CRC is computed with 2 and the last index, leaving out the first two bytes where
            // the CRC itself is stored.
            byte[] newCrc = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(packageBytes, 2, packageBytes.Length - 1));
            // BitConverter uses host byte order, so on a little-endian host newCrc[0] is the low
            // byte; these two lines store the CRC high byte first.
            packageBytes[0] = newCrc[1];
            packageBytes[1] = newCrc[0];
            return packageBytes;
        }

        public override string ToXML(int Indent)
        {
            // Numbers here are formatted with the current culture's ToString(), while ToColumnData
            // uses the invariant culture.
            StringBuilder sb = new StringBuilder();
            sb.Append(XMLSimple.XMLOpen("Diagnostic", Indent));
            sb.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("s")));
            sb.Append(XMLSimple.XMLTag("BoardTemp", Indent + 1, BoardTemp.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt12VAvg", Indent + 1, Batt12VAvg.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt12VMin", Indent + 1, Batt12VMin.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt12VMax", Indent + 1, Batt12VMax.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr12VAvg", Indent + 1, SensorCurr12VAvg.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr12VMin", Indent + 1, SensorCurr12VMin.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr12VMax", Indent + 1, SensorCurr12VMax.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt2VAvg", Indent + 1, Batt2VAvg.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt2VMin", Indent + 1, Batt2VMin.ToString()));
            sb.Append(XMLSimple.XMLTag("Batt2VMax", Indent + 1, Batt2VMax.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr5VAvg", Indent + 1, SensorCurr5VAvg.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr5VMin", Indent + 1, SensorCurr5VMin.ToString()));
            sb.Append(XMLSimple.XMLTag("SensorCurr5VMax", Indent + 1, SensorCurr5VMax.ToString()));
            sb.Append(XMLSimple.XMLClose("Diagnostic", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            // This order must stay in step with ToColumnData; a field added to one must be added
            // to the other at the same position.
            return "TimeStamp,BoardTemp,Batt12VAvg,Batt12VMin,Batt12VMax,SensorCurr12VAvg,SensorCurr12VMin,SensorCurr12VMax,Batt2VAvg,Batt2VMin,Batt2VMax,SensorCurr5VAvg,SensorCurr5VMin,SensorCurr5VMax";
        }

        public override string ToColumnData()
        {
            // Numbers use the invariant culture, so a comma decimal separator cannot add extra
            // columns.
            return TimeStamp.ToString("s") + "," + BoardTemp.ToString(CultureInfo.InvariantCulture)
            + "," + Batt12VAvg.ToString(CultureInfo.InvariantCulture) + "," + Batt12VMin.ToString(CultureInfo.InvariantCulture) + "," + Batt12VMax.ToString(CultureInfo.InvariantCulture)
            + "," + SensorCurr12VAvg.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr12VMin.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr12VMax.ToString(CultureInfo.InvariantCulture)
            + "," + Batt2VAvg.ToString(CultureInfo.InvariantCulture) + "," + Batt2VMin.ToString(CultureInfo.InvariantCulture) + "," + Batt2VMax.ToString(CultureInfo.InvariantCulture)
            + "," + SensorCurr5VAvg.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr5VMin.ToString(CultureInfo.InvariantCulture) + "," + SensorCurr5VMax.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// FromBytes passes this to ByteLength, so it selects the record length for diagnostic
        /// points.
        /// </summary>
        public override DATAPOINTTYPES DataPointType { get { return DATAPOINTTYPES.SVDiagnostic; } }
    }
}
