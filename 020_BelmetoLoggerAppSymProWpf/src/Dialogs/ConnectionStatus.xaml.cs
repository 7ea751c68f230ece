/*
 * A window that shows connection status for a site through ConnectionStatusViewModel and is owned
 * by the main window. Once the window has loaded, it listens for the view model's CloseDialog
 * event so the view model can close it. Both that close path and a user-initiated close call
 * Uninitialize on the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for ConnectionStatus.xaml
    /// </summary>
    public partial class ConnectionStatus : MetroWindow
    {
        readonly ConnectionStatusViewModel _vm;

        public ConnectionStatus(ISymPROSite site, ConnectionStatusViewModel connectionStatusVM)
        {
            // The DataContext is assigned before InitializeComponent so bindings resolve against
            // the view model from the start.
            DataContext = _vm = connectionStatusVM;

            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
            this.Closing += OnClosing;
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (null != _vm)
            {
                // The subscription is made on Loaded, so a CloseDialog raised before the window
                // loads is not seen.
                _vm.CloseDialog += OnCloseDialog;
            }
        }

        private void OnCloseDialog(object sender, EventArgs e)
        {
            Cleanup();
            this.Close();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            Cleanup();
        }

        private void Cleanup()
        {
            if (null != _vm)
            {
                _vm.Uninitialize();
            }
        }
    }
}
