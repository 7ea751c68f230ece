using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using MahApps.Metro.Controls;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;

namespace Belmeto.LoggerApp.SymPro.Wpf
{
    /// <summary>
    /// The main window: the main menu over the fleet view, a site's view or the offline editor,
    /// switched as the view models ask.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        private readonly MainViewModel _mainViewModel;

        public MainWindow()
        {
            InitializeComponent();
            _mainViewModel = (MainViewModel)DataContext;
            App.MainVM = _mainViewModel;
            _mainViewModel.NavigateToOfflineEditorEvent += (s, e) => ShowOfflineEditor(e.IsNew, e.FileName);
            SymProAppContext.Instance.NavigateToSiteEvent += OnNavigateToSite;
            Loaded += OnLoadedAsync;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(WndProc);
        }

        /// <summary>
        /// A second start of the program sends its file (WM_COPYDATA) or asks to be shown.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == (int)App.WindowsMessages.WM_COPYDATA)
            {
                var data = (App.CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(App.CopyDataStruct));
                var file = File.Exists(data.LpData) ? new FileInfo(data.LpData) : null;
                if (file != null && file.Extension.ToLower() == Properties.Resources.RawFileExtension)
                {
                    new QVMainWindow(new QVViewModel(file.FullName)).Show();
                }
                else if (file != null && file.Extension.ToLower() == Properties.Resources.IniExtension)
                {
                    ShowOfflineEditor(false, file.FullName);
                }
                BringToFront();
            }
            else if (msg == SingleInstance.WM_SHOWFIRSTINSTANCE)
            {
                BringToFront();
            }
            return IntPtr.Zero;
        }

        private async void OnLoadedAsync(object sender, RoutedEventArgs e)
        {
            SymProAppContext.Instance.MainWindowLoaded = true;
            App.DisposeSplashWindow();
            ShowFleetView();
            SymProAppContext.Instance.LoadConnectionGateways();
            // Offers the upgrade of site files of an older version, then lists the sites.
            await SymProAppContext.Instance.GetFleetViewModel().OnRefreshSitesUpgradeAsync();
            // The loggers the device library has open at the start (USB, serial, a modem) become
            // new connections, as a tunnel's sites do through the gateway.
            try
            {
                foreach (var siteInfo in await Task.Run(() => Monitor.GetSiteInfoList()))
                {
                    await SymProAppContext.Instance.NewConnectionAsync(siteInfo);
                }
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
        }

        public void BringToFront()
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
            Topmost = true;
            Topmost = false;
            Focus();
        }

        public void ShowFleetView()
        {
            var context = SymProAppContext.Instance;
            context.IsShowingFleetView = true;
            context.IsShowingOfflineEditor = false;
            _mainViewModel.IsShowingFleetView = true;
            _mainViewModel.IsShowingOfflineEditor = false;
            MainContent.Content = new FleetView { DataContext = context.GetFleetViewModel() };
        }

        private void OnNavigateToSite(object sender, NavigateToSiteEventArgs e)
        {
            _mainViewModel.IsShowingFleetView = false;
            e.SiteVM.BackButtonClicked -= OnBackButtonClicked;
            e.SiteVM.BackButtonClicked += OnBackButtonClicked;
            MainContent.Content = new SiteView { DataContext = e.SiteVM };
        }

        /// <summary>
        /// Opens the offline editor on a new configuration, or on the given configuration file.
        /// </summary>
        public void ShowOfflineEditor(bool isNew, string fileName)
        {
            var vm = isNew ? new OfflineEditorViewModel() : new OfflineEditorViewModel(fileName, true);
            vm.BackButtonClicked += OnBackButtonClicked;
            var context = SymProAppContext.Instance;
            context.OfflineEditorViewModel = vm;
            context.IsShowingFleetView = false;
            context.IsShowingOfflineEditor = true;
            _mainViewModel.IsShowingFleetView = false;
            _mainViewModel.IsShowingOfflineEditor = true;
            MainContent.Content = new OfflineEditor { DataContext = vm };
            if (!IsVisible)
            {
                Show();
            }
        }

        private async void OnBackButtonClicked(object sender, EventArgs e)
        {
            ShowFleetView();
            await SymProAppContext.Instance.LoadSitesAsync(false);
        }

        private void MenuExit_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            Close();
        }
    }
}
