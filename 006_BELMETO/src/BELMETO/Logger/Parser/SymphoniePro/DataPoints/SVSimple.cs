/*
 * Decodes a single-channel average record from a logger buffer and renders it as XML or as one CSV
 * row. TryParse must succeed first, since the output methods only format the fields it sets.
 */
using Belmeto.SymProCommon;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class SVSimple : SVChannel {
        #region Public Fields
        /// <summary>
        /// Raw two-byte value from i+7, kept unscaled in both outputs.
        /// </summary>
        public ushort Average;
        #endregion Public Fields
        #region Public Constructors
        public SVSimple() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Channel>" + this.Channel + "</Channel>", Indent + 1));

            sb.Append(Conversion.Indent("<Average>" + Average + "</Average>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Channel,Average";
        }
        /// <summary>
        /// One row whose columns follow the order of ToColumnHeaders.
        /// </summary>
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Channel + ","
                   + Average.ToString();
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // The sum widens to long, so a large RawLength cannot wrap; RawStart and RawLength
            // stay set even when the record is rejected.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            Average = Conversion.TwoByteToUShort(Bytes, i + 7);
            // The 4-bit field gives 0..15, so Channel falls in 13..28; a field value of 0 yields
            // 13.
            Channel = (byte)((uint)Conversion.BitPackToUInt(Bytes, i + 9, 0, 4) + 1 + 12);

            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.SVSimple; } }
        #endregion Properties
    }
}
