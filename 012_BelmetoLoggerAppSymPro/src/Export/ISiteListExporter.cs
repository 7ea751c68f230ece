/*
 * Declares a contract for writing a sequence of sites to a file path.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public interface ISiteListExporter
    {
        void Export(string filePath, IEnumerable<ISymPROSite> sites);
    }
}
