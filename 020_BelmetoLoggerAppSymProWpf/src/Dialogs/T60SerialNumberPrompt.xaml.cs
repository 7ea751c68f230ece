/*
 * Serial number prompt view that moves keyboard focus into its text box each time it becomes
 * visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for T60SerialNumberPrompt.xaml
    /// </summary>
    public partial class T60SerialNumberPrompt : UserControl
    {
        public T60SerialNumberPrompt()
        {
            InitializeComponent();
            IsVisibleChanged += Dialog_IsVisibleChanged;
        }

        private void Dialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Focus is queued at ContextIdle priority so it runs after pending layout and
                // rendering, when the newly shown text box can take focus.
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Action(() => SerialNumberTextBox.Focus()));
            }
        }
    }
}
