using Belmeto.SymProCommon;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    /**
    * The new RawWind Point has been added to allow for WindPRO to populate the
    * instantaneous Wind Direction. There are 100 different samples of wind
    * direction measured in a RAW wind profile, and not all of them are saved, so
    * WindPRO needed this Wind Point to plot the points that are saved
    */
    public class VaneRaw : DataPoint {
        #region Public Fields
        /// <summary>
        /// Holds 100 direction samples in hundredths, filled by TryParse.
        /// </summary>
        public double[] Average;
        #endregion Public Fields
        #region Public Constructors
        public VaneRaw() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Direction";
        }
        /// <summary>
        /// Average must hold at least 100 entries. Row i is stamped TimeStamp plus i seconds, so
        /// the last row falls 99 s after the first, and no newline follows it.
        /// </summary>
        public override string ToColumnData() {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 100; i++) {
                sb.Append(TimeStamp.AddSeconds(i).ToString("yyyy.MM.dd HH:mm:ss.fff") + "," + DataPointType + "," + Average[i].ToString(CultureInfo.InvariantCulture));
                if (i < 99) {
                    sb.Append(System.Environment.NewLine);
                }
            }
            return sb.ToString();
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            Average = new double[100];
            for (int j = 0; j < 100; j++) {
                // Sample j sits at offset 7 + 2j, so the 100th sample ends at offset 206. The
                // length check guards these reads only while ByteLength covers that far. Raw 9000
                // reads as 90.0.
                Average[j] = Conversion.TwoByteToUShort(Bytes, i + 7 + (j * 2)) / 100.0;
            }
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.VaneRaw; } }
        #endregion Properties
    }
}
