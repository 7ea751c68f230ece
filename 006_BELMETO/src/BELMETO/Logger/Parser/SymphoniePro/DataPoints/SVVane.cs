using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    /**
    * Two modifications have been made to this data point. First, in order to
    * add the same set of capabilities to the remote communication window as the
    * local communications (with Brutus analogs), more bytes were needed to
    * describe the vane. The second modification returns the Gust Direction as a
    * separate field so that it can be used in the wind tables.
    */
    public class SVVane : SVChannel {
        #region Public Fields
        /// <summary>
        /// Average and GustDir hold hundredths of the raw value, so 18050 reads as 180.5.
        /// </summary>
        public double Average;
        public double GustDir;
        /// <summary>
        /// SD has only 15 bits, so its largest value is 327.67.
        /// </summary>
        public double SD;
        #endregion Fields
        #region Public Constructors
        public SVVane() : base() {
        }
        #endregion Constructors
        #region Public Methods
        /// <summary>
        /// Both outputs list SD before GustDir, while the byte layout stores GustDir first.
        /// </summary>
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Channel>" + this.Channel + "</Channel>", Indent + 1));

            sb.Append(Conversion.Indent("<Average>" + Average + "</Average>", Indent + 1));

            sb.Append(Conversion.Indent("<SD>" + SD + "</SD>", Indent + 1));

            sb.Append(Conversion.Indent("<GustDir>" + GustDir + "</GustDir>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Channel,Average,SD,GustDir";
        }
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Channel + ","
                   + Average.ToString(CultureInfo.InvariantCulture) + ","
                   + SD.ToString(CultureInfo.InvariantCulture) + ","
                   + GustDir.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// RawStart and RawLength stay set on a false return. The sum in the check widens to long.
        /// </summary>
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            Average = Conversion.TwoByteToUShort(Bytes, i + 7) / 100.0;
            GustDir = Conversion.TwoByteToUShort(Bytes, i + 9) / 100.0;
            // SD and the channel share the packed bits at offset 11: bits 0 to 14 hold SD and bits
            // 15 to 18 hold the channel.
            SD = (ushort)Conversion.BitPackToUInt(Bytes, i + 11, 0, 15) / 100.0;
            // The channel field plus 13 gives the channel: 0 gives 13 and 15 gives 28.
            Channel = (byte)((uint)Conversion.BitPackToUInt(Bytes, i + 11, 15, 4) + 1 + 12);

            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.SVVane; } }
        #endregion Properties
    }
}
