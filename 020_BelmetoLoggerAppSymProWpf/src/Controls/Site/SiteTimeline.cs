namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;

    /// <summary>
    /// Interaction logic for SiteTimeline.xaml
    /// </summary>
    public partial class SiteTimeline : UserControl
    {
        public SiteTimeline()
        {
            this.InitializeComponent();
        }

        private void MainCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Add hard code to account for other panels
            // in order to ensure that LiveTrack doesn't overwrite
            // UI elements
            SiteTimelineViewModel.ControlActualWidthStatic = this.MainCanvas.ActualWidth;
            // A direct cast throws on a DataContext of another type; only a null DataContext is
            // skipped.
            SiteTimelineViewModel vwModel = (SiteTimelineViewModel)this.DataContext;
            if (vwModel != null)
            {
                // Leaves 115 units for the neighbouring panels; on a canvas narrower than that the
                // width goes negative.
                vwModel.ControlWidth = this.MainCanvas.ActualWidth - 115;
            }
        }

        private void HistoryItemGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.Modifiers is read directly, so Ctrl+C also fires with Shift or Alt held.
            if (e.Key == Key.C && System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control))
            {
                // Copy in list
                string text = string.Empty;
                foreach (ITimelineElement ele in this.HistoryItemGrid.SelectedItems)
                {
                    // Each entry becomes its title, then its text with ": " turned into tabs so
                    // label and value paste as two columns, followed by a blank line.
                    text += ele.Title + "\r\n" + ele.Text.Replace(": ", "\t") + "\r\n\r\n";
                }

                // The clipboard is left untouched when nothing is selected.
                if (text != string.Empty)
                {
                    // Clipboard.SetText can throw if another process holds the clipboard; the
                    // copy is then skipped.
                    try
                    {
                        Clipboard.SetText(text);
                    }
                    catch (System.Runtime.InteropServices.ExternalException)
                    {
                    }
                }
            }
        }
    }
}
