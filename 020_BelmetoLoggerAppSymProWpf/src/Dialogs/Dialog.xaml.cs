using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using log4net.Appender;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using log4net;
using log4net.Repository.Hierarchy;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for Dialog.xaml
    /// </summary>
    public partial class Dialog : MetroWindow
    {
        public Dialog(DialogViewModel vm, bool alwaysOnTop = false)
        {
            DataContext = vm;

            // Owner is set only once the main window has loaded; dialogs raised during startup
            // would otherwise get a main window that is not yet shown.
            if (SymProAppContext.Instance.MainWindowLoaded)
            {
                this.Owner = Application.Current.MainWindow;
            }
            
            InitializeComponent();
            BringToFront(alwaysOnTop);
        }

        private void BringToFront(bool alwaysOnTop = false)
        {
            Activate();
            // Switching Topmost on and off brings the window above others once without keeping it
            // pinned there.
            Topmost = true;

            // if alwaysOnTop is true then this dialog will be ignored by the main window when the main window tries to put itself on top.
            // This make the dialog always be on top.
            if (!alwaysOnTop)
            {
                Topmost = false;
            }

            Focus();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CopytoClipboard_Click(object sender, RoutedEventArgs e)
        {
            var text = MessageText.Text;
            // Clipboard.SetText can throw if another process holds the clipboard; the copy is
            // then skipped.
            try
            {
                Clipboard.SetText(text);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
            }
        }

        private void FileLink_Click(object sender, RequestNavigateEventArgs e)
        {
           try
            {
                // The log path is read from the first file appender on the log4net root logger,
                // not from the view model.
                var fileAppender = ((Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>().FirstOrDefault();
                var filePath = fileAppender?.File ?? string.Empty;

                if (string.IsNullOrEmpty(filePath))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorLogFileNotCreated"));
                    return;
                }

                Process.Start(new ProcessStartInfo(string.Format("file://{0}", filePath)) { UseShellExecute = true });
            }
            catch (Exception)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorLogFileOpen"));
            }
        }
    }
}
