/*
 * Abstract base for generic statistics points. Subclasses supply Average, SD, Minimum and Maximum,
 * and this class formats them together with TimeStamp and Channel as CSV or XML.
 */
using System;
using System.Globalization;
using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public abstract class GenericDataPointBase: SVChannel
    {
        /// <summary>
        /// Typed as double so subclasses can scale raw integers; GenericDataPoint returns its
        /// ushort fields unscaled.
        /// </summary>
        public abstract double Average { get; set; }
        public abstract double SD { get; set; }
        public abstract double Minimum { get; set; }
        public abstract double Maximum { get; set; }

        protected GenericDataPointBase()
        { }

        public override string ToColumnHeaders()
        {
            // This order must match ToColumnData.
            return "TimeStamp,Channel,Average,SD,Minimum,Maximum";
        }

        public override string ToColumnData()
        {
            // Values use the invariant culture, so a comma decimal separator cannot break the
            // column split.
            return TimeStamp.ToString("s") + "," + Channel.ToString() + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture);
        }
    
        /// <summary>
        /// Numbers here use the current culture's ToString(), unlike ToColumnData.
        /// </summary>
        public override string ToXML(int Indent)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(XMLSimple.XMLOpen("Generic", Indent));
            sb.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("s")));
            // Channel resolves to the SVChannel member; a subclass property that hides it by name
            // is not used here.
            sb.Append(XMLSimple.XMLTag("Channel", Indent + 1, Channel.ToString()));
            sb.Append(XMLSimple.XMLTag("Average", Indent + 1, Average.ToString()));
            sb.Append(XMLSimple.XMLTag("SD", Indent + 1, SD.ToString()));
            sb.Append(XMLSimple.XMLTag("Minimum", Indent + 1, Minimum.ToString()));
            sb.Append(XMLSimple.XMLTag("Maximum", Indent + 1, Maximum.ToString()));
            sb.Append(XMLSimple.XMLClose("Generic", Indent));
            return sb.ToString();
        }
    }
}
