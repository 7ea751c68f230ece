/*
 * Decodes one DailySVCalculatedChannel record: a calculated-channel descriptor read from Offset +
 * 3 and a channel number read from Offset + 55. ReadBuffer takes the record size from
 * DataPoint.ByteLength and returns false when the buffer can't hold it; otherwise it fills
 * TimeStamp, Desc and Channel. ToXML and ToColumnData then read those fields, including the
 * descriptor's flags, calculation type, four source channels, description and units.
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
    public class DailySVCalculatedChannel : DataPoint
    {
        #region Public Properties & Field
        /// <summary>
        /// Assigned only by ReadBuffer. Unlike the analog and digital records, this record has no
        /// ChannelRate.
        /// </summary>
        public CalculatedChannelDescriptor Desc;
        /// <summary>
        /// Raw byte at Offset + 55 plus one, so raw 0 gives 1.
        /// </summary>
        public byte Channel = 0;
        #endregion

        #region Public Methods
        public DailySVCalculatedChannel()
        {
        }
        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append(Formatting.ToXML("DailySVCalculatedChannel{{{{", Indent));
            xml.Append(Formatting.ToXML("TimeStamp = {{{{{0}}}}}", Indent + 1, this.TimeStamp.ToString("o")));
            xml.Append(Formatting.ToXML("StatDataEnable = {{{{{0}}}}}", Indent + 1, this.Desc.StatDataEnable.ToString()));
            xml.Append(Formatting.ToXML("RawSampleEnable = {{{{{0}}}}}", Indent + 1, this.Desc.RawSampleEnable.ToString()));
            // Prefixes the channel with "#" here, while ToColumnData writes the bare number.
            xml.Append(Formatting.ToXML("Channel = {{{{{0}}}}}", Indent + 1, "#" + Channel));
            xml.Append(Formatting.ToXML("CalcType = {{{{{0}}}}}", Indent + 1, this.Desc.CalcType.ToString()));
            xml.Append(Formatting.ToXML("SourceChannel1 = {{{{{0}}}}}", Indent + 1, this.Desc.SourceChannel1.ToString()));
            xml.Append(Formatting.ToXML("SourceChannel2 = {{{{{0}}}}}", Indent + 1, this.Desc.SourceChannel2.ToString()));
            xml.Append(Formatting.ToXML("SourceChannel3 = {{{{{0}}}}}", Indent + 1, this.Desc.SourceChannel3.ToString()));
            xml.Append(Formatting.ToXML("SourceChannel4 = {{{{{0}}}}}", Indent + 1, this.Desc.SourceChannel4.ToString()));
            xml.Append(Formatting.ToXML("Description = {{{{{0}}}}}", Indent + 1, this.Desc.Description));
            xml.Append(Formatting.ToXML("Units = {{{{{0}}}}}", Indent + 1, this.Desc.Units));
            xml.Append(Formatting.ToXMLClose("}}}}}}", Indent));
            return xml.ToString();
        }
        public override string ToColumnHeaders()
        {
            // Eleven columns, in the order ToColumnData writes them.
            return "Time Stamp,Stats Enabled,Raw Samples Enabled,Channel,Calculation Type,Source Channel 1,Source Channel 2,Source Channel 3,Source Channel 4,Description,Units";
        }
        public override string ToColumnData()
        {
            return string.Concat(this.TimeStamp.ToString("o"), ",", this.Desc.StatDataEnable.ToString(), ",", this.Desc.RawSampleEnable.ToString(), ",", Channel, ",", this.Desc.CalcType, ",", this.Desc.SourceChannel1, ",", this.Desc.SourceChannel2, ",", this.Desc.SourceChannel3, ",", this.Desc.SourceChannel4, ",", this.Desc.Description, ",", this.Desc.Units);
        }
        /// <summary>
        /// Sets RawStart and RawLength first, then returns false on a short buffer without
        /// assigning Desc or Channel.
        /// </summary>
        internal override bool ReadBuffer(byte[] Buffer, Package Package, int Offset)
        {
            RawStart = (uint)Offset;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);

            if (Offset + RawLength > Buffer.Length)
                return false;

            TimeStamp = Package.TimeStamp;
            // The descriptor starts three bytes into the record, as in the other data points.
            Desc = new CalculatedChannelDescriptor(Buffer, Offset + 3);
            Channel = (byte)(Buffer[Offset + 55] + 1);
            return true;
        }
        #endregion
        #region Accessors
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailySVCalculatedChannel; }
        }
        #endregion
    }
}
