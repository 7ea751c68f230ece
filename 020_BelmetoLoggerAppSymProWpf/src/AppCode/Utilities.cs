using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Telerik.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Helpers of the program: its version and identity, files and folders, and the lists the
    /// views show.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The program's identity (one instance per machine, see SingleInstance).
        /// </summary>
        public static string AssemblyGuid =>
            Assembly.GetExecutingAssembly().GetCustomAttribute<GuidAttribute>()?.Value ?? Assembly.GetExecutingAssembly().GetName().Name;

        public static string GetApplicationRunningVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// The version and the build it came from, e.g. "1.0.0.0 (built by CI server)".
        /// </summary>
        public static string GetFormattedSoftwareVersion()
        {
            return $"{GetApplicationRunningVersion()} ({BuildVersion.BuildString})";
        }

        /// <summary>
        /// An enum's members with their display texts in the current language.
        /// </summary>
        public static List<EnumMemberCultureViewModel> Generate(IEnumerable<EnumMemberViewModel> members)
        {
            return members.Select(m => new EnumMemberCultureViewModel(m.Value, m.Name, m.Description,
                App.GetUIString(m.Value is Enum value ? value.GetResourceKeyID() : m.Name))).ToList();
        }

        public static List<TimeZoneDetail> GetTimeZoneList()
        {
            return new TimeZones().ToList();
        }

        /// <summary>
        /// The mouse position relative to an element.
        /// </summary>
        public static Point GetMousePosition(IInputElement element)
        {
            return Mouse.GetPosition(element);
        }

        /// <summary>
        /// Opens dropped .rld files in the quick view, or imports them when importFiles is set;
        /// a dropped .ini file opens in the offline editor of the main window.
        /// </summary>
        public static void ProcessDroppedFiles(DragEventArgs e, bool importFiles)
        {
            if (!(e.Data.GetData(DataFormats.FileDrop) is string[] files))
            {
                return;
            }
            var rawFiles = files.Where(f => string.Equals(Path.GetExtension(f), Properties.Resources.RawFileExtension, StringComparison.OrdinalIgnoreCase)).ToArray();
            if (importFiles && rawFiles.Any())
            {
                SymProAppContext.Instance.ShowImportDataWindow(rawFiles);
            }
            else
            {
                foreach (var file in rawFiles)
                {
                    new QVMainWindow(new QVViewModel(file)).Show();
                }
            }
            var iniFile = files.FirstOrDefault(f => string.Equals(Path.GetExtension(f), Properties.Resources.IniExtension, StringComparison.OrdinalIgnoreCase));
            if (iniFile != null && Application.Current.MainWindow is MainWindow main)
            {
                main.ShowOfflineEditor(false, iniFile);
            }
        }

        /// <summary>
        /// The .rld files under the raw data folder that hold the given packages of a site, found
        /// by their headers.
        /// </summary>
        public static Task<List<string>> LocalFilesAsync(string rawDataPath, uint siteNumber, List<int> packageNumbers)
        {
            return Task.Run(() =>
            {
                var found = new List<string>();
                if (!Directory.Exists(rawDataPath))
                {
                    return found;
                }
                var reader = new RawFileReader();
                foreach (var file in Directory.GetFiles(rawDataPath, Properties.Resources.RawFileSearch, SearchOption.AllDirectories))
                {
                    try
                    {
                        var header = reader.ReadFileHeaderOnly(file);
                        if (header != null && header.SiteNumber == siteNumber && packageNumbers.Contains((int)header.SequenceNumber))
                        {
                            found.Add(file);
                        }
                    }
                    catch (Exception)
                    {
                        // A file that is no package is not one of them.
                    }
                }
                return found;
            });
        }

        /// <summary>
        /// Creates a folder; a failure is logged and answered false.
        /// </summary>
        public static bool CreateFilePath(string path, IMessageLogger messageLogger)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                messageLogger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// True when the file can be opened for writing; otherwise error says why.
        /// </summary>
        public static bool IsFileAccessible(string fileName, out string error)
        {
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                error = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The name with each character that a file name may not hold replaced by "_" (015's MakePathSafe).
        /// </summary>
        public static string MakeValidFileName(string name)
        {
            return name.MakePathSafe();
        }

        public static string GetCPUInfo()
        {
            return $"{Environment.ProcessorCount} x {RuntimeInformation.ProcessArchitecture}";
        }

        public static double GetRAMInGB()
        {
            return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024.0 * 1024.0 * 1024.0);
        }
    }
}
