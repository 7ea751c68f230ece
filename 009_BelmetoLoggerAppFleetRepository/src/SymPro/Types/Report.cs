/*
 * Holds one report's ID, name, integer type code and series definitions. The constructor sets
 * nothing, so SeriesDefinitions stays null until assigned, and callers must check it before
 * iterating.
 */
using System.Collections.Generic;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class Report
    {
        int reportId;
        string reportName;
        int reportType;
        private List<SeriesDefinition> seriesDefinitions;

        public Report()
        {
        }

        public int ReportID { get => reportId; set => reportId = value; }
        public string ReportName { get => reportName; set => reportName = value; }
        public int ReportType { get => reportType; set => reportType = value; }

        public List<SeriesDefinition> SeriesDefinitions { get => seriesDefinitions; set => seriesDefinitions = value; }
    }
}
