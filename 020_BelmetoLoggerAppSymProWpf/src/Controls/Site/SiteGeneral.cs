/*
 * Code-behind for a view with no logic beyond loading its XAML layout in the constructor.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SiteGeneral.xaml
    /// </summary>
    public partial class SiteGeneral : UserControl
    {
        public SiteGeneral()
        {
            this.InitializeComponent();
        }
    }
}
