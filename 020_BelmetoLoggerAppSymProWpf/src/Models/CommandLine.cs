/*
 * Runs command-line operations before the WPF window starts. When a /cmd switch is present, it
 * attaches to the parent console, runs convert, import, defaultfolder or help, reports the feature
 * to analytics and can end the process. Convert expands the /file value, which may hold wildcards,
 * into paths. For each file it reads and decrypts the raw data, takes sensor histories from a site
 * file or from the raw file, and writes an export to a numbered output name, or a .log file
 * holding the error when that fails. Import refreshes the database site list and hands each
 * matching raw file to an import manager. The directory proxy, user settings and raw file reader
 * are static and replaceable through internal setters; settings and reader are created lazily on
 * first read.
 */
using log4net;
using Belmeto.Common.IO;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using static Belmeto.Logger.Export.SymphoniePro.ExportFormatters.ExportHeaderFormatter;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using MessageLogger = Belmeto.LoggerApp.Diagnostics.MessageLogger;
using MessageLogMode = Belmeto.LoggerApp.Diagnostics.MessageLogMode;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Structures;
using Belmeto.SymProCommon.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using ParserDailySVLogger = Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger;
using File = System.IO.File;
using SensorHistoryUtilities = Belmeto.LoggerApp.SymPro.MeasurementData.SensorHistoryUtilities;


namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// All state lives in the static members below, so the settings wrapper, raw file reader and
    /// directory proxy persist for the life of the process once created or assigned.
    /// </summary>
    public static class CommandLine
    {
        public const string CMD_RESPONSE_NO_SCALING = @"no scaling values found";

        private const string EXE_NAME = "SymPRODesktop.exe";

        /// <summary>
        /// Backing field for UserSettings; it stays null until the first read creates a
        /// UserSettingsWrapper.
        /// </summary>
        private static IUserSettingsWrapper _userSettings;
        /// <summary>
        /// Backing field for RawFileReader; it stays null until the first read creates a
        /// RawFileReader.
        /// </summary>
        private static IRawFileReader _rawFileReader;

        /// <summary>
        /// Win32 call; the argument -1 means the parent process, so Console.WriteLine output from
        /// this windowed executable reaches the shell that launched it. The returned flag is not
        /// examined by the caller.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool AttachConsole(int processId);

        /// <summary>
        /// Installs the real directory proxy; the internal setter below lets code in the assembly
        /// substitute another implementation before BuildFileList or HandleFileNotFoundError run.
        /// </summary>
        static CommandLine()
        {
            DirectoryProxy = new DirectoryProxy();
        }

        internal static IDirectoryProxy DirectoryProxy { get; set; }

        /// <summary>
        /// Without /cmd, only the "UX.Wpf" feature is tracked and control returns so the GUI can
        /// start. With /cmd and exitWhenDone false, the command runs, its feature is tracked, and
        /// execution falls through so "UX.Wpf" is tracked as well.
        /// </summary>
        public static void ProcessPreGUI(string[] args, bool exitWhenDone)
        {
            var switches = SymProAppContext.Instance.GetCommandSwitches(args);

            if (switches.ContainsKey("/cmd"))
            {
                // Arguments are logged before dispatch, with password and key values masked by
                // LogArguments.
                LogArguments(args);

                // Each recognized command appends a suffix, so an unknown command is tracked under
                // the bare "UX.CommandLine".
                var trackingName = "UX.CommandLine";

                AttachConsole(-1);

                // The command word is matched case-insensitively; for example "/cmd Convert"
                // selects convert.
                switch (switches["/cmd"].ToLowerInvariant())
                {
                    case "convert":
                        ExecuteConvert(switches);
                        trackingName += ".Convert";
                        break;
                    case "defaultfolder":
                        ExecuteDefaultFolder(switches);
                        trackingName += ".DefaultFolder";
                        break;
                    case "help":
                        ExecuteHelp();
                        trackingName += ".Help";
                        break;
                    case "import":
                        ExecuteImport(switches);
                        trackingName += ".Import";
                        break;
                    default:
                        Console.WriteLine("Usage: SymPRODesktop.exe /cmd <command>");
                        Console.WriteLine("For more info, use /cmd help");
                        break;
                }

                App.AnalyticsMonitor.TrackFeature(trackingName);

                // Exit code 0 is used regardless of whether the command reported errors.
                if (exitWhenDone) Environment.Exit(0);
            }

            App.AnalyticsMonitor.TrackFeature("UX.Wpf");
        }

        /// <summary>
        /// Drops args[0], masks the value that follows /pass or /key, and logs the rest joined by
        /// spaces. For example {"x","/cmd","convert","/pass","abc"} logs "Command Line Arguments:
        /// /cmd convert /pass ****". With one or no arguments nothing is logged.
        /// </summary>
        private static void LogArguments(string[] args)
        {
            if (args.Length > 1)
            {
                var consoleArgs = new string[args.Length - 1];
                Array.Copy(args, 1, consoleArgs, 0, args.Length - 1);
                // Starts at 1 because each element is tested against its predecessor; the switch
                // name itself stays visible and only the following value becomes "****".
                for (var i = 1; i < consoleArgs.Length; i++)
                {
                    var previous = consoleArgs[i - 1];
                    if (previous != null && (previous.Equals("/pass", StringComparison.OrdinalIgnoreCase) || previous.Equals("/key", StringComparison.OrdinalIgnoreCase)))
                        consoleArgs[i] = "****";
                }
                SymProAppContext.Instance.Messagelogger.LogInfoMessage("Command Line Arguments: " + string.Join(" ", consoleArgs));
            }
        }

        /// <summary>
        /// Help goes to a message box through the app context rather than to the console; any
        /// exception while building or showing it is printed and logged instead.
        /// </summary>
        private static void ExecuteHelp()
        {
            try
            {
                var helpText = new StringBuilder();
                helpText.AppendLine("BELMETO Systems SymphoniePRO Desktop Application");
                helpText.AppendLine("Software Version:\t" + Wpf.AppCode.Utilities.GetFormattedSoftwareVersion());
                helpText.AppendLine();
                helpText.AppendLine("Available commands:");
                helpText.AppendLine("help - Shows this dialog");
                helpText.AppendLine("convert - Converts a raw file to a TXT file using the settings from that file");
                helpText.AppendLine("import - Imports a raw file to its corresponding site file, if one exists");
                helpText.AppendLine("defaultfolder - Prints the path of the folder specified");

                SymProAppContext.Instance.ShowMessageBox(helpText.ToString(), "SymPRODesktop Command-line", MessageBoxButton.OK, "https://www.vendor.example/services-support/resources/documentation-and-downloads/", true);
            }
            catch (Exception exception)
            {
                DisplayAndLogError("Unexpected error: " + exception.Message);
            }
        }

        /// <summary>
        /// Every reported error goes both to the console, for the calling shell, and to the message
        /// logger at error level.
        /// </summary>
        private static void DisplayAndLogError(string message)
        {
            Console.WriteLine(message);
            SymProAppContext.Instance.Messagelogger.LogError(message);
        }

        /// <summary>
        /// Parses all switches once and applies them to every file the /file pattern matches. Each
        /// file is handled in its own try block, so an exception or error for one file is reported
        /// and the loop moves to the next.
        /// </summary>
        private static void ExecuteConvert(Dictionary<string, string> switches)
        {
            var errorMessage = string.Empty;
            var outputFilePath = string.Empty;

            if (switches.ContainsKey("/file"))
            {

                var exportMode = ParseExportMode(switches);
                var exportType = ParseExportType(switches);
                var encryptionKey = ParseKey(switches);
                var outputInfo = ParseOutputInfo(switches);

                // A configuration error ends the whole command before any file is touched, because
                // every file would share that configuration.
                var exportConfiguration = GetExportConfiguration(switches, ref errorMessage);
                if (errorMessage != string.Empty)
                {
                    DisplayAndLogError(errorMessage);
                    return;
                }
                // Applies /skipheader on top of the configuration, whether it was loaded from
                // /config or left at its default.
                SetExportHeaderSetting(switches, ref exportConfiguration);

                var exportOutputDirMode = outputInfo.Item1;
                var explicitDir = outputInfo.Item2;

                // Only these two export types check for sensor serial configurations further down.
                var isSensorSerialConfigurationRequired = exportType == DataExportClass.Measurements || exportType == DataExportClass.Samples;

                // BuildFileList reports its own not-found error and returns an empty sequence, in
                // which case this loop does not run.
                foreach (var fileToConvert in BuildFileList(switches["/file"]))
                {
                    try
                    {
                        // The error is reset for each file so that one failing file does not stop
                        // the files after it. An error from GetExportConfiguration has already
                        // been reported before this loop.
                        errorMessage = string.Empty;

                        // Item1 tells success; Item2 is then the unused output path or, on
                        // failure, the error text.
                        var nextAvailableExport = NextAvailableExport(fileToConvert, exportType, exportOutputDirMode, explicitDir, exportConfiguration);
                        if (nextAvailableExport.Item1)
                        {
                            // no error
                            outputFilePath = nextAvailableExport.Item2;
                        }
                        else
                        {
                            // has an error
                            errorMessage = nextAvailableExport.Item2;
                        }

                        if (errorMessage == string.Empty)
                        {
                            var dumpSuccess = false;
                            // The output file is created before the raw file is read. When the
                            // export does not succeed, it is deleted after this writer closes, in
                            // the block after the using.
                            using (var outFile = new StreamWriter(outputFilePath))
                            {
                                // Note:  returned value could be null since POST doesn't have any dataPoints
                                var fileReadResult = GetFileReadResult(exportType, fileToConvert, encryptionKey);

                                // A key that does not decrypt the file leaves CorrectKey false,
                                // and nothing else is read from the result.
                                if (!fileReadResult.CorrectKey)
                                {
                                    errorMessage = "Decryption failed: " + fileToConvert;
                                }
                                else if (fileReadResult.RootPackage == null)
                                {
                                    // With no parsed root package, bytes 3 to 6 of the decrypted
                                    // data are read as the package length. If that exceeds the
                                    // bytes present, the file is renamed with a ".partial" suffix,
                                    // unless that name is already taken.
                                    var exportLength = Conversion.FourByteToUInt(fileReadResult.DecryptedBytes, 3);
                                    if (exportLength > fileReadResult.DecryptedBytes.Length)
                                    {
                                        // The package length parsed from the header is larger than the length of exported data of the file being processed
                                        // The user will most likely need scaling values for this package; we'll just log the info for now
                                        errorMessage = App.GetUIStringFormatted("ByteCountMismatch", true, fileToConvert, "{1}", "{2}", "{3}", "{4}");

                                        if (!File.Exists(fileToConvert + ".partial"))
                                        {
                                            File.Move(fileToConvert, fileToConvert + ".partial");
                                        }
                                    }
                                    else
                                    {
                                        errorMessage = "Unable to convert " + fileToConvert;
                                    }
                                }
                                else if (!fileReadResult.RootPackage.DataPoints.OfType<ParserDailySVLogger>().Any())
                                {
                                    // No DSLD found
                                    errorMessage = "Corrupt or Invalid file: " + fileToConvert;
                                }
                                else
                                {
                                    // Sensor histories come from the site file when /site is
                                    // given, and otherwise are built from the raw file itself.
                                    ISymPROSite site = null;
                                    var histories = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
                                    if (switches.ContainsKey("/site"))
                                    {
                                        // open sitefile
                                        var openFileResult = OpenSitefile(fileReadResult.Header.SiteNumber, fileReadResult.Header.Source, switches["/site"]);
                                        if (openFileResult.Item2 == string.Empty)
                                        {
                                            site = openFileResult.Item1;
                                            histories = SensorHistoryUtilities.GetSortedHistories(site, false);
                                        }
                                        else
                                        {
                                            errorMessage = openFileResult.Item2;
                                        }
                                    }
                                    else
                                    {
                                        histories = TransparentExporter.CreateSensorHistoriesFromRld(fileReadResult);
                                    }

                                    // Offset in hours, taken from the site location when a site is
                                    // open. Otherwise it comes from the first daily logger data
                                    // point, counted in quarter hours; for example -20 quarter
                                    // hours gives -5.0.
                                    double timeZoneOffset;
                                    if (site != null)
                                    {
                                        timeZoneOffset = (double)site.CommonDescriptor.Location.TimeZoneOffset;
                                    }
                                    else
                                    {
                                        var package = Mapper.MapToSymphoniePackage(fileReadResult.RootPackage);
                                        var dataPoint = Mapper.MapDP(fileReadResult.RootPackage.DataPoints.OfType<ParserDailySVLogger>().FirstOrDefault(), package);
                                        timeZoneOffset = ((DailySVLogger)dataPoint).TimeZoneQuarterHour / 4d;
                                    }

                                    // Sensor configurations are loaded from the user-settings
                                    // path. A non-empty return names the model and device that
                                    // have no configuration, which becomes the error.
                                    if (isSensorSerialConfigurationRequired)
                                    {
                                        var factory = new SensorConfigurationFactory();
                                        factory.LoadConfigurations(string.Empty, Belmeto.LoggerApp.SymPro.UserSettings.SensorConfigurationsPath.Value);
                                        var modelAndDeviceNotFound = factory.CheckForSensorConfigurations(fileReadResult, exportType == DataExportClass.Samples);
                                        if (!string.IsNullOrEmpty(modelAndDeviceNotFound))
                                        {
                                            // The file name is logged here because the success
                                            // path below, which also logs it, does not run once
                                            // errorMessage is set.
                                            SymProAppContext.Instance.Messagelogger.LogInfoMessage("Converting: " + fileToConvert);
                                            errorMessage = $"Error: {App.GetUIString("MissingSerialConfiguration", true)}.  {App.GetUIString("Device", true)} = {modelAndDeviceNotFound}";
                                        }
                                    }

                                    if (errorMessage == string.Empty)
                                    {
                                        SymProAppContext.Instance.Messagelogger.LogInfoMessage("Converting: " + fileToConvert);
                                        // do the export if histories is populated or histories is empty and fileReadResult has datapoints (i.e. site file not found)
                                        var callingAssemblyInfo = new CallingAssemblyInfo(CallingAssembly.SymphonieProDesktop, AppCode.Utilities.GetFormattedSoftwareVersion());
                                        // Item1 of the result tells success; Item2 carries the
                                        // exporter's error text, which is prefixed with "Error: ".
                                        var dumpResult = TransparentExporter.DumpTransparent(new ResourceManager(typeof(Strings)), callingAssemblyInfo, outFile, fileReadResult, exportMode, exportType, histories, exportConfiguration, timeZoneOffset, UserSettings.SensorConfigurationsPath);
                                        if (dumpResult.Item1)
                                        {
                                            SymProAppContext.Instance.Messagelogger.LogInfoMessage("Converted file created: " + outputFilePath);
                                            dumpSuccess = true;
                                            Console.WriteLine("Convert output: " + outputFilePath);
                                        }
                                        else
                                        {
                                            errorMessage = "Error: " + dumpResult.Item2;
                                        }
                                    }
                                }
                            }

                            // On failure, an error log is written beside the intended output. The
                            // regex removes every " (n)" counter from the path, then ".txt"
                            // becomes ".log" and a unique name is chosen. For example
                            // "C:\out\19AA_m (2).txt" becomes "C:\out\19AA_m.log", or a numbered
                            // variant if that exists. With another extension the name is
                            // unchanged, and MakeUniqueFileName must set it apart from the output
                            // file, which is still on disk at that point.
                            if (!dumpSuccess)
                            {
                                var strToBeRemoved = string.Empty;
                                var regEx = new Regex(@" ?\([0-9]+\)");

                                var logFileWithNumberPostfixRemoved = regEx.Replace(outputFilePath, strToBeRemoved);
                                var logFileName = logFileWithNumberPostfixRemoved.Replace(".txt", ".log");
                                var logFilePath = MakeUniqueFileName(logFileName);
                                using (var logFile = new StreamWriter(logFilePath))
                                    logFile.WriteLine(errorMessage);
                                DisplayAndLogError(errorMessage);

                                File.Delete(outputFilePath);
                                SymProAppContext.Instance.Messagelogger.LogInfoMessage("Error log file created: " + logFilePath);
                                Console.WriteLine("Convert output: " + logFilePath);
                            }
                        }
                        else
                        {
                            DisplayAndLogError(errorMessage);
                        }
                    }
                    catch (Exception exception)
                    {
                        DisplayAndLogError("Unexpected error: " + exception.Message);
                    }
                }
            }
            else
            {
                // Without /file nothing is read, and only the usage line is printed.
                Console.WriteLine("Usage: SymPRODesktop.exe /cmd convert /file <filename.rld> [/type <exporttype>] [/pass <encryptionpassword>]");
            }
        }

        /// <summary>
        /// The Default header mode leaves the configuration's header setting as loaded.
        /// SkipDescriptions keeps only column names, and SkipColumnNames selects the standard
        /// header type.
        /// </summary>
        internal static void SetExportHeaderSetting(Dictionary<string, string> switches, ref ExportConfiguration exportConfiguration)
        {
            switch (ParseHeaderMode(switches))
            {
                case ExportHeaderMode.SkipDescriptions:
                    exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting = ExportHeaderType.ColumnName;
                    break;
                case ExportHeaderMode.SkipColumnNames:
                    exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting = ExportHeaderType.Standard;
                    break;
            }
        }

        //  Builds a list of filenames to process.  The /file parameter may include a wildcard value
        //  such as 19AA*.rld.  In that case, all matching files are enumerated.
        internal static IEnumerable<string> BuildFileList(string fileParameterValue)
        {
            // Starts as an empty list, so a null or blank /file value returns nothing and reports
            // no error.
            IEnumerable<string> fileNames = new List<string>();

            if (string.IsNullOrWhiteSpace(fileParameterValue))
            {
                return fileNames;
            }

            string folderPath;
            string fileName;
            // Only a backslash splits the value. "C:\data\19AA*.rld" gives folder "C:\data\" with
            // its trailing backslash and pattern "19AA*.rld"; a value without a backslash is
            // searched in the current directory.
            int lastBackslashIndex = fileParameterValue.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
            if (lastBackslashIndex.Equals(-1))
            {
                folderPath = DirectoryProxy.GetCurrentDirectory();
                fileName = fileParameterValue;
            }
            else
            {
                folderPath = fileParameterValue.Substring(0, lastBackslashIndex + 1);
                fileName = fileParameterValue.Substring(lastBackslashIndex + 1);
            }

            // Any exception from enumeration, such as a missing folder, is discarded, and the
            // empty list leads to the not-found report below.
            try
            {
                fileNames = DirectoryProxy.GetFilePaths(folderPath, fileName);
            }
            catch (Exception){}

            if (!fileNames.Any())
            {
                // The console, unique-name and writer functions are passed as delegates so
                // HandleFileNotFoundError can run with replacements.
                HandleFileNotFoundError(folderPath, fileName, Console.WriteLine, MakeUniqueFileName, GetStreamWriter);
            }

            return fileNames;
        }

        //  this method exists so I can more easily test the InvalidDataLogging through the unit tests
        internal static void HandleFileNotFoundError(string folderPath, string fileName, Action<string> writeLine, Func<string, string> makeUniqueFileNameFunc, Func<string, TextWriter> getWriterFunc)
        {
            //  because matching files are only ones that exist and we'll try to open them, no need to check FileExists
            writeLine("File does not exist: " + folderPath + fileName);
            SymProAppContext.Instance.Messagelogger.LogError("File does not exist: " + folderPath + fileName);

            // The log file is written only when the folder exists and a pattern was given.
            // "C:\data\" with "19AA*.rld" yields "C:\data\19AA_.log" before uniqueness is applied.
            if (DirectoryProxy.Exists(folderPath) &&
                !string.IsNullOrEmpty(fileName))
            {
                var file = folderPath + fileName;
                // Only ".rld" is replaced, and wildcards become "_" so the name can be created.
                // For another extension the log name equals the pattern, and MakeUniqueFileName
                // has to make it unique.
                file = file.Replace(".rld", ".log").Replace("*", "_").Replace("?", "_");

                file = makeUniqueFileNameFunc(file);
                using (var logFile = getWriterFunc(file))
                    logFile.WriteLine("File does not exist: " + fileName);
            }
        }

        /// <summary>
        /// Wraps the library call so it matches the Func&lt;string, string&gt; parameter of
        /// HandleFileNotFoundError.
        /// </summary>
        private static string MakeUniqueFileName(string logFilePath)
        {
            return Belmeto.Common.IO.Utilities.MakeUniqueFileName(logFilePath);
        }

        /// <summary>
        /// Matches the Func&lt;string, TextWriter&gt; parameter; the caller owns the writer and
        /// disposes it in a using block.
        /// </summary>
        private static StreamWriter GetStreamWriter(string fileName)
        {
            return new StreamWriter(fileName);
        }

        /// <summary>
        /// /outputsubdir is checked after /outputdir, so it wins when both are present. Values are
        /// lowercased, for example "/outputdir D:\Exports" gives "d:\exports". Without either
        /// switch the mode is Default with an empty directory.
        /// </summary>
        private static Tuple<ExportOutputDirMode, string> ParseOutputInfo(IReadOnlyDictionary<string, string> switches)
        {
            var outDirMode = new Tuple<ExportOutputDirMode, string>(ExportOutputDirMode.Default, string.Empty);
            if (switches.ContainsKey("/outputdir"))
                outDirMode = new Tuple<ExportOutputDirMode, string>(ExportOutputDirMode.ExplicitPath, switches["/outputdir"].ToLowerInvariant());
            if (switches.ContainsKey("/outputsubdir"))
                outDirMode = new Tuple<ExportOutputDirMode, string>(ExportOutputDirMode.SourcePathSubFolder, switches["/outputsubdir"].ToLowerInvariant());
            return outDirMode;
        }

        /// <summary>
        /// A 32-character /key overrides /pass when both are given, and a /key of any other length
        /// is ignored. With neither switch the key stays null and reaches RawFileReader.ReadFile as
        /// null.
        /// </summary>
        private static uint[] ParseKey(Dictionary<string, string> switches)
        {
            uint[] key = null;
            if (switches.ContainsKey("/pass") && switches["/pass"] != string.Empty)
                key = Conversion.KeyBytesToKeyWords(Conversion.PassphraseToKeyBytes(switches["/pass"]));

            // **or** /key <32 hex chars>
            if (switches.ContainsKey("/key") && switches["/key"].Length == 32)
                key = Conversion.KeyBytesToKeyWords(Conversion.HexToBytes(switches["/key"]));
            
            return key;
        }

        /// <summary>
        /// "meas" and an absent /type both give Measurements; the keywords are matched
        /// case-insensitively.
        /// </summary>
        private static DataExportClass ParseExportType(Dictionary<string, string> switches)
        {
            var exportType = DataExportClass.Measurements;
            if (switches.ContainsKey("/type"))
            {
                // An unrecognized /type falls back to Measurements without a warning; /mode below does the
                // same with Normal.
                switch (switches["/type"].ToLowerInvariant())
                {
                    case "meas":
                        exportType = DataExportClass.Measurements;
                        break;
                    case "diag":
                        exportType = DataExportClass.Diagnostic;
                        break;
                    case "comm":
                        exportType = DataExportClass.Communication;
                        break;
                    case "events":
                        exportType = DataExportClass.Events;
                        break;
                    case "sample":
                        exportType = DataExportClass.Samples;
                        break;
                }
            }
            return exportType;
        }

        /// <summary>
        /// Any /skipheader value other than "skipcolumnnames", including an empty one, gives
        /// SkipDescriptions; SetExportHeaderSetting turns the mode into a header type.
        /// </summary>
        private static ExportHeaderMode ParseHeaderMode(Dictionary<string, string> switches)
        {
            var exportType = ExportHeaderMode.Default;
            if (switches.ContainsKey("/skipheader"))
            {
                // We want to export the header by default and only want to skip it when /skipheader is included
                exportType = ExportHeaderMode.SkipDescriptions;

                // We want to export the header and column names by default, but want to skip only the column names (and not the header)
                // when skipheader is set to skipcolumnnames.  Otherwise, we skip both header and column names
                if (switches["/skipheader"].ToLowerInvariant() == "skipcolumnnames")
                    exportType = ExportHeaderMode.SkipColumnNames;
            }
            return exportType;
        }

        /// <summary>
        /// Maps the /mode keywords case-insensitively; note that "sensor" selects SensorSignal and
        /// "p-scm" selects SCMSignal.
        /// </summary>
        private static ExportMode ParseExportMode(Dictionary<string, string> switches)
        {
            var exportType = ExportMode.Normal;
            if (switches.ContainsKey("/mode"))
            {
                switch (switches["/mode"].ToLowerInvariant())
                {
                    case "scaled":
                        exportType = ExportMode.Scaled;
                        break;
                    case "sensor":
                        exportType = ExportMode.SensorSignal;
                        break;
                    case "p-scm":
                        exportType = ExportMode.SCMSignal;
                        break;
                    case "unscaled":
                        exportType = ExportMode.Unscaled;
                        break;
                    case "normal":
                        exportType = ExportMode.Normal;
                        break;
                    case "full":
                        exportType = ExportMode.Full;
                        break;
                }
            }
            return exportType;
        }

        internal static IFileReadResult GetFileReadResult(DataExportClass exportType, string fileString, uint[] key)
        {
            // Rounding is requested only when the user setting is on and the export is not of
            // samples.
            var roundDataPoints = !exportType.Equals(DataExportClass.Samples) && UserSettings.RoundDataPointsOnImport;
            return RawFileReader.ReadFile(fileString, roundDataPoints, true, key);
        }

        /// <summary>
        /// Created on first read; assigning null makes the next read create a fresh wrapper.
        /// </summary>
        internal static IUserSettingsWrapper UserSettings
        {
            get { return _userSettings ?? (_userSettings = new UserSettingsWrapper()); }
            set { _userSettings = value; }
        }

        internal static IRawFileReader RawFileReader
        {
            get { return _rawFileReader ?? (_rawFileReader = new RawFileReader()); }
            set { _rawFileReader = value; }
        }

        /// <summary>
        /// Without /config it returns a new default configuration and leaves errorMessage
        /// untouched. The path is lowercased before loading. If loading succeeds but yields no
        /// configuration, a default one is used. For a relative path the Uri constructor in the
        /// failure message throws, so the catch supplies that exception's message instead.
        /// </summary>
        internal static ExportConfiguration GetExportConfiguration(Dictionary<string, string> switches, ref string errorMessage)
        {
            var configuration = new ExportConfiguration();
            if (switches.ContainsKey("/config"))
            {
                try
                {
                    var factory = new Belmeto.LoggerApp.SymPro.Export.ExportConfigurationFactory();
                    var path = switches["/config"].ToLowerInvariant();
                    if (factory.LoadConfiguration(path))
                    {
                        configuration = factory.Configurations.FirstOrDefault() ?? new ExportConfiguration();
                    }
                    else
                    {
                        errorMessage = string.Format("Provided configuration is invalid: {0}", new Uri(path));
                    }
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                }
            }
            return configuration;
        }

        /// <summary>
        /// Opens the site file that matches both the site number and the serial number, so converting a rld file of type Sample with a site file in the database does not export all packages for that model and serial number
        /// </summary>
        /// <param name="siteNumber"></param>
        /// <param name="serialNumber"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static Tuple<ISymPROSite, string> OpenSitefile(uint siteNumber, uint serialNumber, string filename)
        {
            // The site stays null and the error text empty until one of the two branches below
            // settles them; the final check turns a null site into the "Unable to find" error.
            var site = (ISymPROSite)null;
            var errorString = string.Empty;

            // An empty name arises from a /site switch given without a value, and makes the site
            // be searched in the database by number.
            if (string.IsNullOrEmpty(filename))
            {
                //  Find sitefile(s) in database matching siteNumber, otherwise fall back to a raw file search on disk
                AsyncHelpers.RunSync(() => SymProAppContext.Instance.SymPROSiteManager.RefreshSiteListDBOnlyAsync(Resources.DatabaseSearch, Resources.DatabaseExtension));

                // Only sites that have a data store are considered on this first pass.
                var matchingSitesInDb = SymProAppContext.Instance.SymPROSiteManager.GetSitesBySiteNumber(siteNumber).Where(x => x.HasDataStore()).ToList();

                //  If no sitefile found, then perform a database version check to see if a sitefile was missed during a database upgrade
                if (!matchingSitesInDb.Any())
                {
                    // The upgrade runs only when exactly one database name contains the site
                    // number as text; zero or several matches leave the list empty. Matching is by
                    // substring, so site 123 also matches a name containing "41230".
                    var sitesFound = AsyncHelpers.RunSync(() => SymProAppContext.Instance.SymPROSiteManager.CheckDatabaseVersionsAsync(Resources.DatabaseSearch, Resources.DatabaseExtension)).Item1.Where(s => s.Contains(siteNumber.ToString())).ToList();
                    if (sitesFound.Count() == 1)
                    {
                        AsyncHelpers.RunSync(() => SymProAppContext.Instance.PerformDatabaseUpgradeAsync(sitesFound, true));
                        AsyncHelpers.RunSync(() => SymProAppContext.Instance.SymPROSiteManager.RefreshSiteListDBOnlyAsync(Resources.DatabaseSearch, Resources.DatabaseExtension));
                        matchingSitesInDb = SymProAppContext.Instance.SymPROSiteManager.GetSitesBySiteNumber(siteNumber).ToList();
                    }
                }

                // The first site, in the order GetSitesBySiteNumber returns them, whose serial
                // history holds the serial number is used.
                foreach (var sitefile in matchingSitesInDb)
                {
                    var serialHistoryMatch = sitefile.DataStore.GetSerialNumberHistories().Any(s => s.SerialNumber == (long)serialNumber);
                    if (serialHistoryMatch)
                    {
                        //  stop at the first site that matches data store, site number and serial number
                        site = sitefile;
                        break;
                    }
                }
            }
            else
            {
                //  Open site from the filename provided
                site = SymProAppContext.Instance.SymPROSiteManager.GetSiteByPath(filename);

                if (site == null)
                {
                    errorString = string.Format("Error: Unable to open sitefile {0}.", filename);
                }
                else if (!DataStoreUtilities.IsLatestVersion(site.DataStore))
                {
                    var filenames = new List<string> { filename };
                    AsyncHelpers.RunSync(() => SymProAppContext.Instance.PerformDatabaseUpgradeAsync(filenames, true));

                    // Open the updated file
                    site = SymProAppContext.Instance.SymPROSiteManager.GetSiteByPath(filename);
                }

                //  discard a sitefile that matches the site number but not the serial number
                if (site != null &&
                    siteNumber == site.CommonDescriptor.Identification.SiteNumber &&
                    !site.DataStore.GetSerialNumberHistories().Any(s => s.SerialNumber == (long)serialNumber))
                {
                    site = null;
                }
            }

            // This message replaces any earlier "Unable to open" text. Site 42 with serial 7 is
            // shown as "site 000042 with serial number 00007".
            if (site == null)
            {
                errorString = string.Format("Error: Unable to find a sitefile for site {0:D6} with serial number {1:D5}.", siteNumber, serialNumber);
                SymProAppContext.Instance.Messagelogger.LogError(errorString);
            }

            return new Tuple<ISymPROSite, string>(site, errorString);
        }

        /// <summary>
        /// Builds the output path from the configured extension, with "*" removed so "*.txt"
        /// becomes ".txt", and the input name plus "_" and the export type description. A counter
        /// is added until the name is free: if "19AA_X.txt" exists, the result is "19AA_X (1).txt".
        /// </summary>
        private static Tuple<bool, string> NextAvailableExport(string inFileName, DataExportClass exportType, ExportOutputDirMode exportOutputDirMode, string explicitDir, ExportConfiguration exportConfiguration)
        {
            var filenameBase = string.Empty;
            var outDir = string.Empty;
            var error = string.Empty;
            var extension = exportConfiguration.Description.OutputExtension.Replace("*", "");

            if (!File.Exists(inFileName))
            {
                error = string.Format("Error: input file {0} not found", inFileName);
            }
            else
            {
                switch (exportOutputDirMode)
                {
                    // An ExplicitPath directory is created when missing; any exception from
                    // creating it becomes the returned error.
                    case ExportOutputDirMode.ExplicitPath:
                        try
                        {
                            outDir = explicitDir;
                            if (string.IsNullOrEmpty(outDir))
                            {
                                // An /outputdir switch with an empty value falls back to a "done"
                                // folder next to the input file, as SourcePathSubFolder does.
                                outDir = Path.Combine(Path.GetDirectoryName(inFileName), "done");
                            }

                            if (!Directory.Exists(outDir))
                            {
                                Directory.CreateDirectory(outDir);
                            }
                        }
                        catch (Exception exception)
                        {
                            error = exception.Message;
                        }
                        break;
                    case ExportOutputDirMode.SourcePathSubFolder:
                        try
                        {
                            // An empty subfolder name means "done"; any other value is a folder
                            // relative to the input file's directory.
                            if (explicitDir == string.Empty)
                                outDir = Path.Combine(Path.GetDirectoryName(inFileName), "done");
                            else
                                outDir = Path.Combine(Path.GetDirectoryName(inFileName), explicitDir);

                            if (!Directory.Exists(outDir))
                                Directory.CreateDirectory(outDir);
                        }
                        catch (Exception exception)
                        {
                            error = exception.Message;
                        }
                        break;
                    default:
                        // The user export path is used as-is; it is neither checked nor created
                        // here.
                        outDir = UserSettings.ExportFilePath;
                        break;
                }

                if (error == string.Empty)
                {
                    filenameBase = Path.GetFileNameWithoutExtension(inFileName) + "_" + exportType.Description();
                    var newFilenameBase = filenameBase;
                    var count = 0;
                    // Existence is tested on the full name with extension, and counting restarts
                    // at 1 for each input file.
                    while (File.Exists(Path.Combine(outDir, newFilenameBase) + extension))
                    {
                        count++;
                        newFilenameBase = filenameBase + " (" + count.ToString() + ")";
                    }
                    filenameBase = newFilenameBase;
                }
            }

            if (error == string.Empty)
                return new Tuple<bool, string>(true, Path.Combine(outDir, filenameBase) + extension);
            return new Tuple<bool, string>(false, error);
        }

        /// <summary>
        /// Imports each file matching /file. A new import manager is built for every file, after
        /// the database site list is refreshed, and its log events go to the console and error
        /// events to the console and logger.
        /// </summary>
        private static void ExecuteImport(Dictionary<string, string> switches)
        {
            try
            {
                if (switches.ContainsKey("/file"))
                {
                    var filesToBeImported = BuildFileList(switches["/file"]);

                    foreach (var rawFile in filesToBeImported)
                    {
                        // Non-existing entries are handled in the else branch below, which writes
                        // a log file next to the missing path.
                        if (File.Exists(rawFile))
                        {
                            // Check for new sites in folder first (will also check script to create tables if need be)
                            AsyncHelpers.RunSync(() => SymProAppContext.Instance.SymPROSiteManager.RefreshSiteListDBOnlyAsync(Resources.DatabaseSearch, Resources.DatabaseExtension));

                            IMessageLogger messageLogger = new MessageLogger(MessageLogMode.NonImportExportFiles);
                            var importer = new ImportManager(SymProAppContext.Instance.SymPROSiteManager, messageLogger) { IncludeOutdatedSiteFiles = true };

                            importer.LogAction += importer_LogAction;
                            importer.LogError += importer_LogError;

                            try
                            {
                                var isNewSiteCreated = false;
                                // The import result is always printed; it is logged as an error
                                // only when it is neither Success nor Partial.
                                var result = importer.Import(rawFile, false, Resources.DatabaseSearch, Resources.DatabaseExtension, out isNewSiteCreated, false);
                                // Success and Partial are printed only; any other result is also
                                // logged as an error.
                                if (result == ImportManager.ImportResult.Success || result == ImportManager.ImportResult.Partial)
                                    Console.WriteLine(result.ToString());
                                else
                                    DisplayAndLogError(result.ToString());
                            }
                            catch
                            {
                                DisplayAndLogError("Unable to import " + Path.GetFileName(rawFile));
                            }
                        }
                        else
                        {
                            DisplayAndLogError("File does not exist: " + rawFile);

                            if (!string.IsNullOrEmpty(rawFile) &&
                                Directory.Exists(Path.GetDirectoryName(rawFile)))
                            {
                                // Only ".rld" is replaced, so for another extension
                                // MakeUniqueFileName has to make the log name differ from the raw
                                // file.
                                using (var logFile = new StreamWriter(Belmeto.Common.IO.Utilities.MakeUniqueFileName(rawFile.Replace(".rld", ".log"))))
                                    logFile.WriteLine("File does not exist: " + rawFile);
                            }
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Usage: SymPRODesktop.exe /cmd import /file <filename.rld>");
                }
            }
            catch (Exception exception)
            {
                DisplayAndLogError("Unexpected error: " + exception.Message);
            }
        }

        /// <summary>
        /// Routes importer errors to both the console and the message logger.
        /// </summary>
        private static void importer_LogError(object sender, Belmeto.SymProCommon.Structures.ErrorEventArgs e)
        {
            DisplayAndLogError(e.Text);
        }

        /// <summary>
        /// Importer progress messages go to the console only.
        /// </summary>
        private static void importer_LogAction(object sender, TextEventArgs e)
        {
            Console.WriteLine(e.Text);
        }

        /// <summary>
        /// Prints one configured folder: the first present switch wins in the order site, export,
        /// log, firmware, raw. When /cmd is the only switch, the raw data path is printed.
        /// Otherwise the error text is printed but not logged.
        /// </summary>
        private static void ExecuteDefaultFolder(Dictionary<string, string> switches)
        {
            string path;
            if (switches.ContainsKey("/site"))
            {
                path = UserSettings.SiteFilePath;
            }
            else if (switches.ContainsKey("/export"))
            {
                path = UserSettings.ExportFilePath;
            }
            else if (switches.ContainsKey("/log"))
            {
                path = UserSettings.LogFilePath;
            }
            else if (switches.ContainsKey("/firmware"))
            {
                path = UserSettings.FirmwareFilePath;
            }
            else if (switches.ContainsKey("/raw") || switches.Count == 1)
            {
                path = UserSettings.RawDataPath;
            }
            else
            {
                path = "Error: Unrecognized parameter";
            }

            Console.WriteLine(path);
        }
    }
}
