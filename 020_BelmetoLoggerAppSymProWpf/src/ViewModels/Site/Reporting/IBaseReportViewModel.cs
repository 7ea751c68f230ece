/*
 * Internal contract for report view models: load, validate, clear, default and build a
 * ReportDescriptor.
 */
using Belmeto.LoggerApp.Reporting.SymPro;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    interface IBaseReportViewModel
    {
        void LoadFromReportDescriptor(ReportDescriptor descriptor);
        void ClearAll();
        void SetDefaults();
        bool IsValidDescriptor(ReportDescriptor descriptor);

        ReportDescriptor GetReportDescriptor();
    }
}
