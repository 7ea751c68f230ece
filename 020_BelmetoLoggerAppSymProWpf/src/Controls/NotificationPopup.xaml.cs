/*
 * Popup code-behind whose constructor only loads its layout defined in XAML.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    public partial class NotificationPopup
    {
        public NotificationPopup()
        {
            InitializeComponent();
        }
    }
}
