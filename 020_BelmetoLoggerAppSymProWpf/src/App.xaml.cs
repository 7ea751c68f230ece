using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using EQATEC.Analytics.Monitor;
using Belmeto.LoggerApp.SymPro.Models.VersionUpdates;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.SymProCommon.Structures;
using Updates = Belmeto.LoggerApp.SymPro.Models.VersionUpdates.Updates;

namespace Belmeto.LoggerApp.SymPro.Wpf
{
    /// <summary>
    /// The program: one instance per machine, the command line, then the main window or the quick
    /// view of a data file. Strings, cached device data and analytics come from the business
    /// layer's App.
    /// </summary>
    public partial class App : Application
    {
        private static SplashScreen _splashScreen;

        /// <summary>
        /// What another instance sends with WM_COPYDATA (see SingleInstance).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr DwData;
            public int CbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string LpData;
        }

        public enum CopyDataCommands
        {
            PassCMDLineArg = 1
        }

        public enum WindowsMessages
        {
            WM_COPYDATA = 0x004A
        }

        public static IAnalyticsMonitor AnalyticsMonitor => SymPro.App.Monitor;

        public static MainViewModel MainVM { get; set; }

        /// <summary>
        /// The software updates found in this run of the program.
        /// </summary>
        public static Updates SoftwareUpdates { get; set; }

        /// <summary>
        /// The key of the map service; the program ships none.
        /// </summary>
        public static string BingMapsKey { get; set; } = string.Empty;

        /// <summary>
        /// The communication log of this run (saved by Logging.SaveGZCommLog).
        /// </summary>
        public static StringBuilder SbLog { get; } = new StringBuilder();

        public static string GetUIString(string key, bool? forceEnglish = false)
        {
            return SymPro.App.GetUIString(key, forceEnglish);
        }

        public static string GetUIStringFormatted(string key, bool forceEnglish, string param1 = "{0}", string param2 = "{1}", string param3 = "{2}", string param4 = "{3}", string param5 = "{4}")
        {
            return SymPro.App.GetUIStringFormatted(key, forceEnglish, param1, param2, param3, param4, param5);
        }

        public static void CachedDataClear()
        {
            SymPro.App.CachedDataClear();
        }

        /// <summary>
        /// Adds a line to the communication log while communication logging is on.
        /// </summary>
        public static void AddGPPISnoop(string text)
        {
            if (!UserSettings.CommunicationLoggingIsEnabled.Value)
            {
                return;
            }
            lock (SbLog)
            {
                SbLog.AppendLine(text);
            }
        }

        /// <summary>
        /// Routes the business layer's communication messages into the communication log.
        /// </summary>
        public static void InitializeCommLog()
        {
            SymPro.App.GppiSnoopEvent -= OnGppiSnoop;
            SymPro.App.GppiSnoopEvent += OnGppiSnoop;
        }

        private static void OnGppiSnoop(object sender, TextEventArgs e)
        {
            AddGPPISnoop(e.Text);
        }

        public static void DisposeSplashWindow()
        {
            _splashScreen?.Close(TimeSpan.Zero);
            _splashScreen = null;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var args = Environment.GetCommandLineArgs();
            var isCommand = args.Any(a => a.Equals("/cmd", StringComparison.OrdinalIgnoreCase));

            // A second start hands its file to the first instance, or brings it to the front.
            if (!SingleInstance.Start() && !isCommand)
            {
                if (args.Length > 1)
                {
                    SingleInstance.PassFilenameToFirstInstance(args[1]);
                }
                else
                {
                    SingleInstance.ShowFirstInstance();
                }
                Shutdown();
                return;
            }

            // "/cmd ..." runs without a window and ends the process.
            CommandLine.ProcessPreGUI(args, true);

            _splashScreen = new SplashScreen("Resources/Splash.png");
            _splashScreen.Show(false);

            new BusinessLayer(SymProAppContext.Instance.SymPROSiteManager);
            if (UserSettings.CommunicationLoggingIsEnabled.Value)
            {
                InitializeCommLog();
            }
            MainVM = ViewModelLocator.MainStatic;

            var file = args.Length > 1 && File.Exists(args[1]) ? new FileInfo(args[1]) : null;
            if (file != null && file.Extension.ToLower() == Wpf.Properties.Resources.RawFileExtension)
            {
                new QVMainWindow(new QVViewModel(file.FullName)).Show();
                return;
            }

            var main = new MainWindow();
            MainWindow = main;
            main.Show();
            if (file != null && file.Extension.ToLower() == Wpf.Properties.Resources.IniExtension)
            {
                main.ShowOfflineEditor(false, file.FullName);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ViewModelLocator.Dispose();
            SingleInstance.Stop();
            base.OnExit(e);
        }
    }
}
