/*
 * Reads a header setting from the value attribute of an XML element during deserialization; the
 * class can be read but not written. The setting starts as Standard and keeps that value when the
 * attribute is missing or does not name an enum member.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class ExportHeaderFormatter : IXmlSerializable
    {
        public enum ExportHeaderType
        {
            Standard,
            None,
            ColumnOnly,
            // Other names the exporters use for the same two settings: the full header, and
            // column names only.
            All = Standard,
            Default = Standard,
            Single_Header = Standard,
            ColumnName = ColumnOnly
        }

        public ExportHeaderType ExportHeaderSetting { get; set; }

        public ExportHeaderFormatter()
        {
            ExportHeaderSetting = ExportHeaderType.Standard;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadFrom consumes the whole element and moves the reader past it, so the caller's
            // reader continues at the next sibling.
            var element = XNode.ReadFrom(reader) as XElement;
            if (element == null)
            {
                return;
            }

            var value = element.Attribute("value")?.Value;

            // IsDefined with a string needs an exact, case-sensitive member name, so "2" or
            // "standard" are rejected even though TryParse alone would accept them, while aliases
            // such as "All" parse to Standard.
            if (value != null && Enum.IsDefined(typeof(ExportHeaderType), value) && Enum.TryParse(value, out ExportHeaderType exportHeader))
            {
                ExportHeaderSetting = exportHeader;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException("This class doesn't support writing XML");
        }
    }
}
