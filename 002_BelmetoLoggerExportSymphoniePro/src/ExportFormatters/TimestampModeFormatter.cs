/*
 * Reads from an XML element whether export timestamps are UTC. Reading is the only direction
 * supported, and the flag is false until an element sets it.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class TimestampModeFormatter : IXmlSerializable
    {
        public bool TimestampUtc { get; set; }

        public TimestampModeFormatter()
        {
            TimestampUtc = false;
        }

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

            // For a text child this is the element's text, so <Mode>UTC</Mode> yields "UTC".
            var value = element.FirstNode.ToString();
            // The comparison is exact and case-sensitive: "utc" or " UTC " set the flag to false,
            // and any other text overwrites an earlier true.
            TimestampUtc = value.Equals("UTC");
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException("This class doesn't support writing XML");
        }
    }
}
