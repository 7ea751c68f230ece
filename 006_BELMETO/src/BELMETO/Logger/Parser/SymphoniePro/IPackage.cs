/*
 * Describes one parsed package of a logger file: its timestamp, spec version, header, CRC result
 * and byte span in the source, plus its data points, events and child packages, forming a tree
 * whose root has no ParentOrder. Methods render it as XML and query data points and events by
 * gsuid.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    public interface IPackage
    {
        DateTime TimeStamp { get; set; }

        Byte SpecVersion { get; set; }

        // Package header data
        PackageHeader Header { get; set; }

        // Package Parent, if null, it is the root
        ushort? ParentOrder { get; set; }

        ushort CRC { get; set; }

        bool PassedCRC { get; set; }

        bool ContainsErrors { get; set; }

        uint RawStart { get; set; }

        uint RawLength { get; set; }

        List<int> BadBytes { get; }

        List<DataPoint> DataPoints { get; set; }

        List<IPackage> Children { get; }

        List<EventItem> Events { get; }

        String FullXML();

        String ToXML();

        String FlatXML();

        String ToXML(int indent);

        String GetFileName(uint siteNumber);

        List<DataPoint> GetAllDataPoints(uint gsuid);

        List<EventItem> GetAllEvents(uint gsuid);

        List<uint> GetAllGSUIDs();

        uint GetHeaderSize();
    }
}
