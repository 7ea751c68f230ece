/*
 * Code-behind for the class SiteTimelineItemDetailControl, whose name differs from the file name;
 * its constructor only builds the XAML-declared content.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;
    using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;

    /// <summary>
    /// Interaction logic for SiteTimelineItemDetailControl.xaml
    /// </summary>
    public partial class SiteTimelineItemDetailControl : UserControl
    {
        public SiteTimelineItemDetailControl()
        {
            this.InitializeComponent();
        }
    }
}
