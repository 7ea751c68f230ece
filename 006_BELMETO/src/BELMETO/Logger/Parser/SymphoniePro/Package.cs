/*
 * Models one package of a parsed file as a tree node: a header, its own data points and events,
 * and child packages. Tree walks gather the data points or events for one source id and list every
 * source id. Other members render the tree as nested XML, or render just one node's header fields
 * as flat XML. Packages sort by source and then by sequence number, and the header size follows
 * the spec version: 28 bytes before version 2 and 30 from then on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class Package : IComparable<IPackage>, IPackage
    {
        /// <summary>
        /// The lists start empty so the tree walks and XML writers can iterate them without null
        /// checks. Header stays null until it is assigned, and many members here dereference it
        /// without a check.
        /// </summary>
        public Package()
        {
            ContainsErrors = false;
            PassedCRC = false;
            BadBytes = new List<int>();
            DataPoints = new List<DataPoint>();
            Children = new List<IPackage>();
            Events = new List<EventItem>();
        }

        public const int MAX_SIZE = 133120;
        /// <summary>
        /// These sizes match PackageHeader's layout: its fields run up to offset 26, then Revision
        /// takes 2 bytes before spec 2 (26+2=28) and 4 bytes from spec 2 (26+4=30).
        /// </summary>
        public const int HEADER_SIZE_REV1 = 28;
        public const int HEADER_SIZE_REV2 = 30;

        public DateTime TimeStamp
        {
            get
            {
                // Returns DateTime.MinValue when no header is set, whereas the setter needs a
                // header to write to.
                return Header?.TimeStamp ?? DateTime.MinValue;
            }

            set
            {
                Header.TimeStamp = value;
            }
        }

        public byte SpecVersion { get; set; }

        public PackageHeader Header { get; set; }

        public ushort? ParentOrder { get; set; }

        public ushort CRC { get; set; }

        public virtual bool PassedCRC { get; set; }

        public bool ContainsErrors { get; set; }

        public uint RawStart { get; set; }

        public uint RawLength { get; set; }

        public List<int> BadBytes { get; }

        public virtual List<DataPoint> DataPoints { get; set; }

        public List<IPackage> Children { get; }

        public List<EventItem> Events { get; }

        public string FullXML()
        {
            return XMLSimple.XMLHeader() + ToXML();
        }

        public string ToXML()
        {
            return ToXML(0);
        }

        /// <summary>
        /// Writes only this node's header fields, at indent 0, and leaves out events, data points
        /// and children. The "g" time format depends on the current culture.
        /// </summary>
        public string FlatXML()
        {
            var retval = new StringBuilder();
            retval.Append(XMLSimple.XMLOpen("Package", 0));

            retval.Append(XMLSimple.XMLTag("TimeStamp", 1, Header.TimeStamp.ToString("g")));
            retval.Append(XMLSimple.XMLTag("Source", 1, Header.Source.ToString()));
            retval.Append(XMLSimple.XMLTag("Spec", 1, SpecVersion.ToString()));
            retval.Append(XMLSimple.XMLTag("Seq", 1, Header.SequenceNumber.ToString()));
            retval.Append(XMLSimple.XMLTag("Address", 1, Header.Address.ToString()));
            retval.Append(XMLSimple.XMLTag("Length", 1, RawLength.ToString()));
            retval.Append(XMLSimple.XMLTag("Type", 1, Header.ComponentType.ToString()));
            retval.Append(XMLSimple.XMLTag("Rev", 1, Header.Revision.ToString()));
            retval.Append(XMLSimple.XMLTag("CRC_OK", 1, PassedCRC.ToString()));
            retval.Append(XMLSimple.XMLTag("Errors", 1, ContainsErrors.ToString()));

            retval.Append(XMLSimple.XMLClose("Package", 0));

            return retval.ToString();
        }

        /// <summary>
        /// The recursive form writes the header fields first, then events, data points and child
        /// packages, each one indent level deeper. A child's own fields therefore land at indent +
        /// 2.
        /// </summary>
        public string ToXML(int indent)
        {
            var retval = new StringBuilder();
            retval.Append(XMLSimple.XMLOpen("Package", indent));

            retval.Append(XMLSimple.XMLTag("TimeStamp", indent + 1, Header.TimeStamp.ToString("g")));
            retval.Append(XMLSimple.XMLTag("Source", indent + 1, Header.Source.ToString()));
            retval.Append(XMLSimple.XMLTag("Spec", indent + 1, SpecVersion.ToString()));
            retval.Append(XMLSimple.XMLTag("Seq", indent + 1, Header.SequenceNumber.ToString()));
            retval.Append(XMLSimple.XMLTag("Address", indent + 1, Header.Address.ToString()));
            retval.Append(XMLSimple.XMLTag("Length", indent + 1, RawLength.ToString()));
            retval.Append(XMLSimple.XMLTag("Type", indent + 1, Header.ComponentType.ToString()));
            retval.Append(XMLSimple.XMLTag("Rev", indent + 1, Header.Revision.ToString()));
            retval.Append(XMLSimple.XMLTag("CRC_OK", indent + 1, PassedCRC.ToString()));
            retval.Append(XMLSimple.XMLTag("Errors", indent + 1, ContainsErrors.ToString()));

            foreach (var evt in Events)
            {
                retval.Append(evt.ToXML(indent + 1));
            }

            foreach (var data in DataPoints)
            {
                retval.Append(data.ToXML(indent + 1));
            }

            foreach (var child in Children)
            {
                retval.Append(child.ToXML(indent + 1));
            }

            retval.Append(XMLSimple.XMLClose("Package", indent));

            return retval.ToString();
        }

        public string GetFileName(uint siteNumber)
        {
            return GetFileName(siteNumber, Header.TimeStamp, Header.SequenceNumber);
        }

        /// <summary>
        /// Builds a relative path from three parts joined by backslashes. These are the site number
        /// padded to six digits (42 becomes 000042), the time stamp as yy-MM-dd_HH-mm-ss, and the
        /// unpadded sequence number.
        /// </summary>
        public static string GetFileName(uint sourceSiteNumber, DateTime timeStamp, uint sequenceNumber)
        {
            return sourceSiteNumber.ToString("D6") + @"\" + timeStamp.ToString("yy-MM-dd_HH-mm-ss") + @"\" +
                   sequenceNumber.ToString();
        }

        /// <summary>
        /// Walks the whole subtree. A package adds its own data points only when its Source equals
        /// gsuid, but its children are searched either way, so matches below a non-matching parent
        /// are still found.
        /// </summary>
        public List<DataPoint> GetAllDataPoints(uint gsuid)
        {
            var retval = new List<DataPoint>();
            if (Header.Source == gsuid)
            {
                retval.AddRange(DataPoints);
            }

            foreach (var pkg in Children)
            {
                retval.AddRange(pkg.GetAllDataPoints(gsuid));
            }

            return retval;
        }

        /// <summary>
        /// Uses the same walk as GetAllDataPoints but collects events, so events below a
        /// non-matching parent are still included.
        /// </summary>
        public List<EventItem> GetAllEvents(uint gsuid)
        {
            var retval = new List<EventItem>();
            if (Header.Source == gsuid)
            {
                retval.AddRange(Events);
            }

            foreach (var pkg in Children)
            {
                retval.AddRange(pkg.GetAllEvents(gsuid));
            }

            return retval;
        }

        /// <summary>
        /// The root's own source comes first, then each child's ids in depth-first order. The
        /// Contains check keeps each id once, at the price of a linear scan for every id added.
        /// </summary>
        public List<uint> GetAllGSUIDs()
        {
            var retval = new List<uint> { Header.Source };
            foreach (var pkg in Children)
            {
                foreach (var gsuid in pkg.GetAllGSUIDs())
                {
                    if (!retval.Contains(gsuid))
                    {
                        retval.Add(gsuid);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Orders by source id, then by sequence number. For example, source 5 with sequence 9
        /// sorts before source 7 with sequence 1, and within source 5, sequence 2 comes before
        /// sequence 9.
        /// </summary>
        public int CompareTo(IPackage other)
        {
            if (Header.Source != other.Header.Source)
            {
                return Header.Source.CompareTo(other.Header.Source);
            }

            return Header.SequenceNumber.CompareTo(other.Header.SequenceNumber);
        }

        public uint GetHeaderSize()
        {
            // Reads this package's own SpecVersion, which is a separate value from the SpecVersion
            // stored on Header.
            return (uint)(SpecVersion >= 2 ? HEADER_SIZE_REV2 : HEADER_SIZE_REV1);
        }
    }
}
