/*
 * Shows only the panel whose Name equals the view model's LoadedControl string and collapses the
 * rest. A shared helper listens to the data context's PropertyChanged, moves that subscription
 * whenever the data context is replaced, and reapplies visibility on each change.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for SiteView.xaml
    /// </summary>
    public partial class SiteView : UserControl
    {
        public SiteView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the named panel fields are null before it.
            ShowLoadedControl(this, SiteGeneral, Automation, Timeline, Reports, Logger, IPack, SensorConfig, CommunicationSettings);
        }

        /// <summary>
        /// Shows, of a view's panels, the one named as its view model's LoadedControl, and again
        /// each time that changes; the others are collapsed.
        /// </summary>
        internal static void ShowLoadedControl(FrameworkElement view, params FrameworkElement[] panels)
        {
            void Show()
            {
                var loaded = (view.DataContext as BaseSiteViewModel)?.LoadedControl;
                foreach (var panel in panels)
                {
                    panel.Visibility = panel.Name == loaded ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            PropertyChangedEventHandler changed = (s, e) =>
            {
                if (e.PropertyName == nameof(BaseSiteViewModel.LoadedControl))
                {
                    // Invoke runs Show on the UI thread, so a change raised on another thread can
                    // still set Visibility.
                    view.Dispatcher.Invoke(Show);
                }
            };
            view.DataContextChanged += (s, e) =>
            {
                if (e.OldValue is INotifyPropertyChanged old)
                {
                    // Unhooking the old view model keeps it from driving this view after it is
                    // replaced.
                    old.PropertyChanged -= changed;
                }
                if (e.NewValue is INotifyPropertyChanged vm)
                {
                    vm.PropertyChanged += changed;
                }
                Show();
            };
            // Applies the current state at once; a null or unmatched LoadedControl collapses every
            // panel.
            Show();
        }
    }
}
