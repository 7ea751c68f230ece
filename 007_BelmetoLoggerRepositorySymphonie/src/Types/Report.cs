/*
 * Holds a report's ID, name and numeric type together with its list of series definitions, as
 * plain properties over private fields with no logic of their own.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "NOTE TO FUTURE:  we put them in a folder anyway.")]
    public class Report
    {
        #region Variables

        int _reportID;
        string _reportName;
        int _reportType;

        /// <summary>
        /// There is no initializer, so the list is null until assigned and must be set before
        /// series can be added. Items placed in it are not linked back to this report
        /// automatically.
        /// </summary>
        List<SeriesDefinition> _seriesDefinitions;

        #endregion

        public int ReportID
        {
            get { return _reportID; }
            set { _reportID = value; }
        }

        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        public int ReportType
        {
            get { return _reportType; }
            set { _reportType = value; }
        }

        public List<SeriesDefinition> SeriesDefinitions
        {
            get { return _seriesDefinitions; }
            set { _seriesDefinitions = value; }
        }
    }
}
