/*
 * Code-behind whose constructor only builds the component tree declared in the matching XAML file.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for SiteTimelineElement.xaml
    /// </summary>
    public partial class SiteTimelineElement : UserControl
    {
        public SiteTimelineElement()
        {
            InitializeComponent();
        }
    }
}
