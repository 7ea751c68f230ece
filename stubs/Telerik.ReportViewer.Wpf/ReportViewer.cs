// Stands in for Telerik's WPF report viewer (Telerik.ReportViewer.Wpf: ReportViewer, ITextResources)
// as 020 names it: a plain WPF control that shows nothing, and the interface of the viewer's
// captions, which 020 implements and nothing here reads.
using System.Windows.Controls;

namespace Telerik.ReportViewer.Wpf
{
    public class ReportViewer : Control
    {
    }

    public interface ITextResources
    {
    }
}
