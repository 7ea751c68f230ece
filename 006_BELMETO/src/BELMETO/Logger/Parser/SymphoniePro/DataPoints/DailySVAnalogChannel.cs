/*
 * Decodes one DailySVAnalogChannel record, which holds an analog channel's descriptor, its channel
 * rate settings and a channel number, and renders them as indented text or a CSV row. ReadBuffer
 * sizes the record through DataPoint.ByteLength with this class's DataPointType and rejects a
 * buffer too short for it. It then hands fixed offsets to the AnalogChannelDescriptor and
 * ChannelRate constructors. Only ReadBuffer assigns Desc and Rate, so the output methods depend on
 * a successful read first. ToColumnHeaders and ToColumnData list seventeen columns in matching
 * order.
 */
using Belmeto.SymProCommon;
using System;
using System.Globalization;
using System.Xml;
using System.Text;
using Belmeto.Logger.Communication.SymphoniePro.Payloads.ChannelDescriptors;
using Belmeto.Logger.Communication.SymphoniePro.Payloads.ChannelRates;
using Belmeto.Logger.Communication.SymphoniePro.Stream;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailySVAnalogChannel : DataPoint
    {
        #region Public Properties & Field
        /// <summary>
        /// Parsed from Offset + 3; the next field, Rate, starts at Offset + 63.
        /// </summary>
        public AnalogChannelDescriptor Desc;
        /// <summary>
        /// Parsed from Offset + 63, five bytes before the channel byte.
        /// </summary>
        public ChannelRate Rate;
        /// <summary>
        /// Holds the raw channel byte plus 13, not the raw byte itself.
        /// </summary>
        public byte Channel = 0;
        #endregion

        #region Public Methods
        public DailySVAnalogChannel()
        {
        }
        /// <summary>
        /// Nests Sensor and VaneDeadBand inside Desc, and the rate config values inside Rate,
        /// indenting each level one step deeper than its parent.
        /// </summary>
        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append(Formatting.ToXML("DailySVAnalogChannel{{{{", Indent));
            xml.Append(Formatting.ToXML("TimeStamp = {{{{{0}}}}}", Indent + 1, this.TimeStamp.ToString("o")));
            xml.Append(Formatting.ToXML("Desc{{{{", Indent + 1));
            xml.Append(Formatting.ToXML("Sensor{{{{", Indent + 2));
            xml.Append(Formatting.ToXML("Height = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.Height.ToString()));
            xml.Append(Formatting.ToXML("Bearing = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.Bearing.ToString()));
            xml.Append(Formatting.ToXML("Slope = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.Slope.ToString()));
            xml.Append(Formatting.ToXML("Offset = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.Offset.ToString()));
            xml.Append(Formatting.ToXML("Description = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.Description.ToString()));
            xml.Append(Formatting.ToXML("SerialNum = {{{{{0}}}}}", Indent + 3, this.Desc.Sensor.SerialNum.ToString()));
            xml.Append(Formatting.ToXMLClose("Sensor{{{{", Indent + 2));
            xml.Append(Formatting.ToXML("SCMType = {{{{{0}}}}}", Indent + 2, this.Desc.SCMType.ToString()));
            xml.Append(Formatting.ToXML("Units = {{{{{0}}}}}", Indent + 2, this.Desc.Units.ToString()));
            xml.Append(Formatting.ToXML("VaneDeadBand{{{{", Indent + 2));
            xml.Append(Formatting.ToXML("EastSide = {{{{{0}}}}}", Indent + 3, this.Desc.VaneDeadBand.EastSide.ToString()));
            xml.Append(Formatting.ToXML("WestSide = {{{{{0}}}}}", Indent + 3, this.Desc.VaneDeadBand.WestSide.ToString()));
            xml.Append(Formatting.ToXMLClose("VaneDeadBand{{{{", Indent + 2));
            xml.Append(Formatting.ToXMLClose("Desc{{{{", Indent + 1));
            xml.Append(Formatting.ToXML("Rate{{{{", Indent + 1));
            xml.Append(Formatting.ToXML("DataPointPeriodSec = {{{{{0}}}}}", Indent + 2, this.Rate.DataPointPeriodSec.ToString()));
            xml.Append(Formatting.ToXML("SampleRateMs = {{{{{0}}}}}", Indent + 2, this.Rate.SampleRateMs.ToString()));
            xml.Append(Formatting.ToXML("StatDataEnable = {{{{{0}}}}}", Indent + 2, this.Rate.Config.StatDataEnable.ToString()));
            xml.Append(Formatting.ToXML("RawSampleEnable = {{{{{0}}}}}", Indent + 2, this.Rate.Config.RawSampleEnable.ToString()));
            xml.Append(Formatting.ToXML("DataType = {{{{{0}}}}}", Indent + 2, this.Rate.Config.DataType.ToString()));
            xml.Append(Formatting.ToXMLClose("Rate{{{{", Indent + 1));
            xml.Append(Formatting.ToXML("Channel = {{{{{0}}}}}", Indent + 1, this.Channel.ToString()));
            xml.Append(Formatting.ToXMLClose("}}}}}}", Indent));
            return xml.ToString();
        }
        public override string ToColumnHeaders()
        {
            // Seventeen columns, in the order ToColumnData writes them.
            return "Time Stamp,Sensor Height,Sensor Bearing,Sensor Slope,Sensor Offset,Sensor Description,Sensor S/N,SCM Type,Units,Dead Band East,Dead Band West,Data Interval,Sample Rate,Stats Enabled,Raw Samples Enabled,Data Type,Channel";
        }
        public override string ToColumnData()
        {
            // Height and Bearing go through ?., so a missing value leaves its column empty. Slope,
            // Offset and the dead-band sides use invariant culture, while Description, SerialNum,
            // SCMType and Units are written as string.Concat formats them.
            return string.Concat(this.TimeStamp.ToString("o"), ",", this.Desc.Sensor.Height?.ToString(CultureInfo.InvariantCulture), ",", this.Desc.Sensor.Bearing?.ToString(CultureInfo.InvariantCulture), ",", this.Desc.Sensor.Slope.ToString(CultureInfo.InvariantCulture), ",", this.Desc.Sensor.Offset.ToString(CultureInfo.InvariantCulture), ",", this.Desc.Sensor.Description, ",", this.Desc.Sensor.SerialNum, ",", this.Desc.SCMType, ",", this.Desc.Units, ",", this.Desc.VaneDeadBand.EastSide.ToString(CultureInfo.InvariantCulture), ",", this.Desc.VaneDeadBand.WestSide.ToString(CultureInfo.InvariantCulture), ",", this.Rate.DataPointPeriodSec, ",", this.Rate.SampleRateMs, ",", this.Rate.Config.StatDataEnable.ToString(), ",", this.Rate.Config.RawSampleEnable.ToString(), ",", this.Rate.Config.DataType.ToString(), ",", this.Channel);
        }
        /// <summary>
        /// Sets RawStart and RawLength before the length check. On a short buffer it returns false
        /// and leaves Desc, Rate and Channel as they were.
        /// </summary>
        internal override bool ReadBuffer(byte[] Buffer, Package Package, int Offset)
        {
            RawStart = (uint)Offset;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);

            if (Offset + RawLength > Buffer.Length)
                return false;

            TimeStamp = Package.TimeStamp;
            Desc = new AnalogChannelDescriptor(Buffer, Offset + 3);
            Rate = new ChannelRate(Buffer, Offset + 63);
            // Adds 1 and then 12 to the raw byte, so raw 0 gives 13 and raw 2 gives 15. The sum is
            // an int narrowed by the byte cast, so raw values of 243 and up wrap around, with 243
            // giving 0.
            Channel = (byte)(Buffer[Offset + 68] + 1 + 12);        // Analog confusion
            return true;
        }
        #endregion
        #region Accessors
        /// <summary>
        /// Picks this record's size in DataPoint.ByteLength.
        /// </summary>
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailySVAnalogChannel; }
        }
        #endregion
    }
}
