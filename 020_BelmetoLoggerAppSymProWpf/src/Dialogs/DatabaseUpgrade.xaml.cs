/*
 * View for a database upgrade dialog; its view model is either passed to the constructor, which
 * assigns it as DataContext, or set on DataContext by the caller.
 */
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for DatabaseUpgrade.xaml
    /// </summary>
    public partial class DatabaseUpgrade : UserControl
    {
        public DatabaseUpgrade()
        {
            
            InitializeComponent();
        }

        public DatabaseUpgrade(DatabaseUpgradeViewModel dataContext)
        {
            
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
