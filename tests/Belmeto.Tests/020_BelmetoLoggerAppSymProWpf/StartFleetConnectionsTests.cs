using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belmeto.Common.IO;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Resources;
using Belmeto.Tests.LoggerApp;
using Belmeto.Tests.Parser;
using Xunit;
using static Belmeto.SymProCommon.Enums;
using UserSettings = Belmeto.LoggerApp.SymPro.UserSettings;
using Resources = Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// "/cmd convert" of the main program's start (CommandLine.ExecuteConvert reaches App, a WPF
    /// Application, so its pieces run here in its order) on a file made with the .rld writer.
    /// </summary>
    [Collection("020 CommandLine")]
    public class CommandLineConvertTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("convert-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>The program's current folder is the test's folder.</summary>
        private sealed class CurrentFolder : DirectoryProxy, IDirectoryProxy
        {
            private readonly string _folder;

            public CurrentFolder(string folder) => _folder = folder;

            string IDirectoryProxy.GetCurrentDirectory() => _folder + Path.DirectorySeparatorChar;
        }

        private static T Private<T>(string name, params object[] args) =>
            (T)typeof(CommandLine).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void Convert_writes_the_events_of_the_file_to_an_export_file_named_after_it_in_the_output_subfolder()
        {
            RldBuilder.Write(Path.Combine(_dir, "a.rld"), 820600042, 42);
            var saved = CommandLine.DirectoryProxy;
            CommandLine.DirectoryProxy = new CurrentFolder(_dir);
            try
            {
                // SymProAppContext.GetCommandSwitches of "/cmd convert /file a.rld /type events
                // /outputsubdir Out" (SymProAppContext has WPF-typed members: it does not load here).
                var switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    ["/cmd"] = "convert", ["/file"] = "a.rld", ["/type"] = "events", ["/outputsubdir"] = "Out"
                };
                var file = Assert.Single(CommandLine.BuildFileList(switches["/file"]));
                var type = Private<DataExportClass>("ParseExportType", switches);
                var output = Private<Tuple<ExportOutputDirMode, string>>("ParseOutputInfo", switches);
                var error = string.Empty;
                var configuration = CommandLine.GetExportConfiguration(switches, ref error);
                CommandLine.SetExportHeaderSetting(switches, ref configuration);
                var next = Private<Tuple<bool, string>>("NextAvailableExport", file, type, output.Item1, output.Item2, configuration);
                var read = CommandLine.GetFileReadResult(type, file, Private<uint[]>("ParseKey", switches));
                Tuple<bool, string> dump;
                using (var writer = new StreamWriter(next.Item2))
                {
                    dump = TransparentExporter.DumpTransparent(new ResourceManager(typeof(Strings)), new CallingAssemblyInfo(CallingAssembly.SymphonieProDesktop, "test"), writer,
                        read, Private<ExportMode>("ParseExportMode", switches), type, TransparentExporter.CreateSensorHistoriesFromRld(read), configuration, 0, _dir);
                }

                Assert.Equal(DataExportClass.Events, type);
                Assert.True(read.CorrectKey);
                Assert.True(dump.Item1, dump.Item2);
                Assert.Equal(Path.Combine(_dir, "out"), Path.GetDirectoryName(next.Item2));
                Assert.StartsWith("a_", Path.GetFileName(next.Item2));
                var text = File.ReadAllText(next.Item2);
                Assert.Contains("Site Number:\t000042", text);
                Assert.Contains("Data Type:\tEvents", text);

                // A second convert of the same file does not overwrite the first export.
                Assert.NotEqual(next.Item2, Private<Tuple<bool, string>>("NextAvailableExport", file, type, output.Item1, output.Item2, configuration).Item2);
            }
            finally
            {
                CommandLine.DirectoryProxy = saved;
            }
        }
    }

    /// <summary>
    /// "/cmd import" of the start, and the fleet view's site list, site files and KML export, with
    /// 012's site manager against the logger stand-in, as the program joins them.
    /// </summary>
    [Collection("Logger stand-in")]
    public class CommandLineImportFleetTests
    {
        [Fact]
        public async Task Import_finds_the_site_file_of_a_file_with_its_own_key_and_tries_the_site_files_key_on_it()
        {
            using (var connected = new ConnectedStandIn())
            {
                SiteListTests.CreateSite(connected.Folder, "000042.sdf", 42, 820600042);
                var file = Path.Combine(connected.Folder, "a.rld");
                RldBuilder.Write(file, 820600042, 42);
                File.WriteAllBytes(file, RldBuilder.WithCustomKey(File.ReadAllBytes(file), new uint[] { 1, 2, 3, 4 }));
                // As ExecuteImport: the site files of the site folder, then one importer a file.
                await connected.Manager.RefreshSiteListDBOnlyAsync(Resources.DatabaseSearch, Resources.DatabaseExtension);
                var importer = new ImportManager(connected.Manager, new MessageLogger(MessageLogMode.Memory)) { IncludeOutdatedSiteFiles = true };
                var errors = new List<string>();
                importer.LogError += (sender, e) => errors.Add(e.Text);

                // The site file's key (the blank key it was made with) fails; the command line asks
                // nobody for another, so the file is skipped (its message goes through a WPF-typed
                // event, so here the import stops there and reports Invalid).
                importer.Import(file, false, Resources.DatabaseSearch, Resources.DatabaseExtension, out var created);

                Assert.Equal("strXEncryptionKeyFailedImportY", errors.First());
                Assert.False(created);
            }
        }

        [Fact]
        public async Task A_connected_logger_gets_a_site_file_that_the_list_shows_once_and_deleting_it_removes_the_file_not_the_logger()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();

                // FleetViewModel.CreateSiteAsync, SymProAppContext.CreateSiteFileAsync.
                var name = UserSettings.FormatDBPath((int)site.CommonDescriptor.Identification.SiteNumber, Resources.DatabaseExtension);
                Assert.Equal(connected.Folder + "\\004711.sdf", name);
                var path = await connected.CreateSiteFileAsync(site);

                // SymProAppContext.LoadSitesAsync.
                var listed = await connected.Manager.RefreshSiteListAsync(true, Resources.DatabaseSearch, Resources.DatabaseExtension);
                Assert.Same(site, Assert.Single(listed));
                Assert.Equal(4711u, site.DataStore.Descriptor.Identification.SiteNumber);

                // SymProAppContext.DeleteSiteAsync, then LoadSitesAsync(false).
                await connected.Manager.RemoveDataStoreAsync(site.DataStore.Descriptor.SiteFileIdentifier);
                listed = await connected.Manager.RefreshSiteListAsync(false, Resources.DatabaseSearch, Resources.DatabaseExtension);

                Assert.False(File.Exists(path));
                Assert.Same(site, Assert.Single(listed));
                Assert.False(site.HasDataStore());
                Assert.True(site.IsConnected);
            }
        }

        [Fact]
        public void The_KML_file_of_the_fleet_map_holds_a_placemark_a_site_in_the_export_folder()
        {
            // FleetMap.Click_KMLFile: one placemark a map location (title, description, position).
            var kml = new KMLFile("SymphoniePRO Fleet");
            kml.AddPlaceMark("004711\r\nStandin Hill", "Project <A> & B", 8.5, 47.25);
            kml.AddPlaceMark("000815\r\nSecond", "", -3.75, 56.5);

            var document = XDocument.Parse(kml.FileXML);
            XNamespace ns = "http://www.opengis.net/kml/2.2";
            var marks = document.Descendants(ns + "Placemark").ToList();

            Assert.Equal(UserSettings.ExportFilePath.Value + "\\SymphoniePRO Fleet.kml", kml.FileName);
            Assert.Equal(2, marks.Count);
            Assert.Equal("004711\r\nStandin Hill", marks[0].Element(ns + "name").Value.Replace("\n", "\r\n").Replace("\r\r", "\r"));
            Assert.Contains("<A> & B", marks[0].Element(ns + "description").Value);
            Assert.Equal(new[] { 8.5, 47.25, 0 }, marks[0].Descendants(ns + "coordinates").Single().Value.Split(',').Select(double.Parse));
            Assert.Equal(new[] { -3.75, 56.5, 0 }, marks[1].Descendants(ns + "coordinates").Single().Value.Split(',').Select(double.Parse));
        }

        [Fact]
        public void The_KML_file_writes_its_coordinates_with_a_decimal_point_where_the_culture_uses_a_comma()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var kml = new KMLFile("SymphoniePRO Fleet");
                kml.AddPlaceMark("004711", "", 8.5, 47.25);

                XNamespace ns = "http://www.opengis.net/kml/2.2";
                Assert.Equal("8.5,47.25,0", XDocument.Parse(kml.FileXML).Descendants(ns + "coordinates").Single().Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
