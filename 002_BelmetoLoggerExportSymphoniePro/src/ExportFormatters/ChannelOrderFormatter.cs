using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// The channels written, in column order. By default every channel a logger can have, in
    /// ascending order; an export configuration file lists them as child elements, one channel
    /// number each.
    /// </summary>
    public class ChannelOrderFormatter : IXmlSerializable
    {
        public ChannelOrderFormatter()
        {
            Channels = Enumerable.Range(1, SVConstants.SV_START_CALCULATED_CHANNEL + SVConstants.SV_NUM_CALCULATED_CHANNELS - 1).ToList();
        }

        public List<int> Channels { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var element = XNode.ReadFrom(reader) as XElement;
            if (element == null)
            {
                return;
            }

            Channels = element.Elements().Select(e => int.Parse(e.Value)).ToList();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var channel in Channels)
            {
                writer.WriteElementString("Channel", channel.ToString());
            }
        }
    }
}
