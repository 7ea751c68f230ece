using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for IPackStatus.xaml
    /// </summary>
    public partial class IPackStatus : MetroWindow
    {
        #region Private Fields
        private IPackStatusViewModel _VM;
        #endregion Private Fields
        #region Constructors
        public IPackStatus(IPackStatusViewModel viewModel)
        {
            this.Owner = Application.Current.MainWindow;
            DataContext = viewModel;
            _VM = viewModel;
            InitializeComponent();
            // Every close, from any source, goes through OnClosing, so the view model is always
            // told.
            this.Closing += OnClosing;
        }

        #endregion Constructors

        #region Private Methods

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (null != _VM)
            {
                _VM.CloseWindow();
            }
        }

        private void FileLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Any failure here shows the ErrorLogFileOpen message, including a null view model
                // or a missing file.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(string.Format("file://{0}", _VM.LogFile)) { UseShellExecute = true });
            }
            catch (Exception)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorLogFileOpen"));
            }
        }

        private void FileFolderLink_Click(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The quotes keep paths with spaces as a single argument to Explorer's /select
                // switch.
                System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", _VM.LogFile));
            }
            catch (Exception)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorLogFileOpen"));
            }
        }
        #endregion Private Methods
    }
}
