/*
 * Bundles two WPF Grid references and a Telerik ReportViewer into one object with settable
 * properties and no behaviour.
 */
using System.Windows.Controls;
using Telerik.ReportViewer.Wpf;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    public class ExportParameters
    {
        public Grid ReportContainer { get; set; }
        public Grid ReportViewerContainer { get; set; }
        public ReportViewer ReportViewer { get; set; }
    }
}
