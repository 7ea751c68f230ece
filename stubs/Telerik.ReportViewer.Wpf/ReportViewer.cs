// Stands in for Telerik's WPF report viewer (Telerik.ReportViewer.Wpf: ReportViewer, ITextResources)
// as 020 names it: a plain WPF control that shows nothing, and the interface of the viewer's
// captions, which 020 implements and nothing here reads.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.ReportViewer.Wpf
{
    public class ReportViewer : Control
    {
        /// <summary>The report shown (020 binds its report view model's source); kept, not drawn.</summary>
        public static readonly DependencyProperty ReportSourceProperty =
            DependencyProperty.Register(nameof(ReportSource), typeof(object), typeof(ReportViewer));

        public object ReportSource
        {
            get => GetValue(ReportSourceProperty);
            set => SetValue(ReportSourceProperty, value);
        }
    }

    public interface ITextResources
    {
    }
}
