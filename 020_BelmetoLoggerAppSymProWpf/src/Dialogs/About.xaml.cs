/*
 * Code-behind for the About panel, which reacts to clicks on its links, logo and copy labels.
 * Hyperlinks and the user manual label hand their target to the Windows shell. Right-clicking the
 * logo switches the app into advanced mode. One copy label takes a screenshot of the active window
 * by simulating Alt+PrintScreen. The other builds a text block from the bound AboutViewModel and
 * puts it on the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Controls;

using System.Diagnostics;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Clipboard = System.Windows.Clipboard;
using UserControl = System.Windows.Controls.UserControl;
using System.Windows.Forms;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : UserControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="About"/> class.
        /// </summary>
        public About()
		{
			// Required to initialize variables
			InitializeComponent();
			
		}
		#endregion Constructors


        #region Event Handlers
        void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            //Process's don't always have the root for the url so the file or mailto redirect fails so catch if these happen
            if (e.Uri == null || string.IsNullOrEmpty(e.Uri.OriginalString))
            {
                return;
            }
            
            // Shell execution lets the OS pick the registered handler for the URI's scheme.
            // Setting Handled stops the Hyperlink from trying to navigate itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void aboutLogo_OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is a preview event, so it fires before child elements of the logo can handle
            // the right click.
            SymProAppContext.Instance.ShowAdvancedMode();
        }

        private async void ScreenCopyImage_MouseDownAsync(object sender, MouseButtonEventArgs e)
        {
            // The copy panel is hidden so it does not appear in the screenshot, and the 250 ms
            // delay gives WPF time to redraw without it.
            PnlCopyScreen.Visibility = Visibility.Hidden;
            await Task.Delay(250);

            // "%{PRTSC}" is Alt+PrintScreen in SendKeys notation, which copies the active window
            // to the clipboard. SendWait blocks until the keystroke is processed.
            SendKeys.SendWait("%{PRTSC}");

            PnlCopyScreen.Visibility = Visibility.Visible;
            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ClipboardCopyComplete"));
        }

        private void SreenCopyText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The cast throws if the DataContext is not an AboutViewModel.
            AboutViewModel viewModel = (AboutViewModel)DataContext;
            string clipboardStr = "Symphonie PRO Desktop Application " + "\r\n" + "Version: " + viewModel.Version + "\r\nComm Version: " + viewModel.CommVersion;
            // The EULA text is added after a blank line only while the view model reports it as
            // visible.
            if (viewModel.EULAVisible)
                clipboardStr = clipboardStr + "\r\n\r\n" + viewModel.EULA + "\r\n";
            try
            {
                Clipboard.SetDataObject(clipboardStr);
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ClipboardCopyComplete"));
            }
            catch
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ClipboardCopyComplete"));
            }
        }

        private void UserManual_Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The manual path comes from application settings and is opened through the shell with
            // its default program.
            Process.Start(new ProcessStartInfo(Settings.Default.SymphoniePRODataLoggerManualLocation) { UseShellExecute = true });
        }

        #endregion Event Handlers
    }
}
