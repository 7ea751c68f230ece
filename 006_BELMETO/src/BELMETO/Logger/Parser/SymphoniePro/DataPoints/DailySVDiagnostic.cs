/*
 * Decodes a DailySVDiagnostic record, whose only payload is a ChannelRate parsed at Offset + 3. It
 * prints the rate's period, sample rate and config flags as indented text or a six-column CSV row.
 * ReadBuffer must succeed before the output methods, since nothing else assigns Rate. The record
 * size comes from DataPoint.ByteLength with this class's DataPointType, and a buffer shorter than
 * Offset plus that size makes ReadBuffer return false.
 */
using Belmeto.SymProCommon;
using System;
using System.Xml;
using System.Text;
using Belmeto.Logger.Communication.SymphoniePro.Payloads.ChannelDescriptors;
using Belmeto.Logger.Communication.SymphoniePro.Payloads.ChannelRates;
using Belmeto.Logger.Communication.SymphoniePro.Stream;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailySVDiagnostic : DataPoint
    {
        #region Public Properties & Field
        /// <summary>
        /// Parsed from Offset + 3, it supplies every field after the timestamp in both output
        /// formats.
        /// </summary>
        public ChannelRate Rate;
        #endregion

        #region Public Methods
        public DailySVDiagnostic()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append(Formatting.ToXML("DailySVDiagnostic{{{{", Indent));
            xml.Append(Formatting.ToXML("TimeStamp = {{{{{0}}}}}", Indent + 1, this.TimeStamp.ToString("o")));
            xml.Append(Formatting.ToXML("Rate{{{{", Indent + 1));
            xml.Append(Formatting.ToXML("DataPointPeriodSec = {{{{{0}}}}}", Indent + 2, this.Rate.DataPointPeriodSec.ToString()));
            xml.Append(Formatting.ToXML("SampleRateMs = {{{{{0}}}}}", Indent + 2, this.Rate.SampleRateMs.ToString()));
            xml.Append(Formatting.ToXML("StatDataEnable = {{{{{0}}}}}", Indent + 2, this.Rate.Config.StatDataEnable.ToString()));
            xml.Append(Formatting.ToXML("RawSampleEnable = {{{{{0}}}}}", Indent + 2, this.Rate.Config.RawSampleEnable.ToString()));
            xml.Append(Formatting.ToXML("DataType = {{{{{0}}}}}", Indent + 2, this.Rate.Config.DataType.ToString()));
            xml.Append(Formatting.ToXMLClose("Rate{{{{", Indent + 1));
            xml.Append(Formatting.ToXMLClose("}}}}}}", Indent));
            return xml.ToString();
        }
        public override string ToColumnHeaders()
        {
            // The columns follow the same order as ToColumnData.
            return "Time Stamp,Data Interval,Sample Rate,Stats Enabled,Raw Samples Enabled,Data Type";
        }
        public override string ToColumnData()
        {
            return string.Concat(this.TimeStamp.ToString("o"), ",", this.Rate.DataPointPeriodSec, ",", this.Rate.SampleRateMs, ",", this.Rate.Config.StatDataEnable.ToString(), ",", this.Rate.Config.RawSampleEnable.ToString(), ",", this.Rate.Config.DataType.ToString());
        }
        /// <summary>
        /// RawStart and RawLength are set even when the length check fails, so they describe the
        /// record that was attempted.
        /// </summary>
        internal override bool ReadBuffer(byte[] Buffer, Package Package, int Offset)
        {
            RawStart = (uint)Offset;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);

            if (Offset + RawLength > Buffer.Length)
                return false;

            TimeStamp = Package.TimeStamp;
            Rate = new ChannelRate(Buffer, Offset + 3);
            return true;
        }
        #endregion
        #region Accessors
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            // DataPoint.ByteLength uses this value to size the record in ReadBuffer.
            get { return DataPoint.DATAPOINTTYPES.DailySVDiagnostic; }
        }
        #endregion
    }
}
