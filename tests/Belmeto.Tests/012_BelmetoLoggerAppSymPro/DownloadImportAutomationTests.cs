using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.Tests.Parser;
using Belmeto.Tests.SymphoniePro;
using Xunit;
using static Belmeto.SymProCommon.Enums;
using PromptResult = Belmeto.LoggerApp.SymPro.Managers.ImportManager.EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult;

namespace Belmeto.Tests.LoggerApp
{
    /// <summary>
    /// Download, import and automation of 012 against the logger stand-in, which holds three
    /// packages. The site comes as 020 gets it: the connection is handed to
    /// SymPROSiteManager.OnNewDeviceConnectionAsync, and the program makes the logger's site file.
    /// </summary>
    [Collection("Logger stand-in")]
    public class DownloadImportAutomationTests : IDisposable
    {
        // The raw file search text and site file extension the caller passes (020's resources give
        // "*.rld" and "sdf"); PackageFileWriter appends the search text, '?' and '*' removed, to each
        // file name.
        private const string RawFileSearch = ".rld";
        private const string DatabaseExtension = "sdf";
        private readonly string _dir = Directory.CreateTempSubdirectory("download-").FullName;
        private readonly ConnectedStandIn _connected = new ConnectedStandIn();
        private readonly IMessageLogger _log = new MessageLogger(MessageLogMode.Memory);

        public DownloadImportAutomationTests()
        {
            UserSettings.RawDataPath.SetAndSave(Directory.CreateDirectory(Path.Combine(_dir, "raw")).FullName);
            _connected.Logger.Server.Device.Record(3);
        }

        public void Dispose()
        {
            _connected.Dispose();
            Directory.Delete(_dir, true);
        }

        private async Task<ISymPROSite> ConnectedSiteAsync()
        {
            // The logger connects, then the program makes its site file.
            var site = await _connected.Manager.OnNewDeviceConnectionAsync(1, ConnectionProtocol.Usb, RawFileSearch, DatabaseExtension);
            await _connected.CreateSiteFileAsync(site);
            return site;
        }

        private static void AssertReadable(string file, uint sequence)
        {
            var read = new RawFileReader().ReadFile(file, false, false, null);
            Assert.Empty(read.Errors);
            Assert.True(read.RootPackage.PassedCRC);
            Assert.Equal(sequence, read.Header.SequenceNumber);
            Assert.Equal(4711u, read.Header.SiteNumber);
        }

        [Fact]
        public async Task Unsent_packages_are_saved_as_rld_files_and_marked_sent()
        {
            var site = await ConnectedSiteAsync();

            var result = await site.ConnectedDevices.Logger.DownloadUnsentPackagesAsync(_log, site, RawFileSearch, DownloadPackageFileMode.ToAutomatedImportFolder, null);

            Assert.Null(result.Exception);
            Assert.Equal(3, result.UnsentFileCount);
            Assert.Equal(3, result.DownloadedFiles.Count);
            for (int i = 0; i < 3; i++)
                AssertReadable(result.DownloadedFiles[i], (uint)i + 1);
            var again = await site.ConnectedDevices.Logger.DownloadUnsentPackagesAsync(_log, site, RawFileSearch, DownloadPackageFileMode.ToAutomatedImportFolder, null);
            Assert.Equal(0, again.UnsentFileCount);
            Assert.Empty(again.DownloadedFiles);
        }

        [Fact]
        public async Task PackageDownloader_saves_the_chosen_packages_and_reports_a_missing_one()
        {
            var site = await ConnectedSiteAsync();
            var downloader = new PackageDownloader(site, _log, RawFileSearch);
            var finished = new List<PackageDownloadEventArgs>();
            var failed = new List<PackageDownloadFailedEventArgs>();
            downloader.FinishedPackageDownload += (sender, e) => finished.Add(e);
            downloader.PackageDownloadFailed += (sender, e) => failed.Add(e);

            await downloader.RetrieveAsync(new List<int> { 2, 9 });

            AssertReadable(Assert.Single(finished).FilePath, 2);
            Assert.Equal(9, Assert.Single(failed).PackageNumber);
        }

        [Fact]
        public async Task A_failed_block_read_of_TryGetBytes_still_releases_the_package_lock()
        {
            var site = await ConnectedSiteAsync();
            _connected.Logger.State.UnsupportedCommands.Add(503);
            await Assert.ThrowsAnyAsync<Exception>(() => ((LoggerManager)site.ConnectedDevices.Logger).TryGetBytes(_log, 4711, 2, DownloadPackageFileMode.ToAutomatedImportFolder, null, new RawFileReader(), _dir));
            Assert.Equal(0u, _connected.Logger.State.PackageLock);
        }

        [Fact]
        public async Task Importing_a_download_of_a_logger_with_its_own_key_asks_the_caller_for_the_key()
        {
            var key = new uint[] { 1, 2, 3, 4 };
            foreach (var package in _connected.Logger.State.Packages)
                package.Bytes = RldBuilder.WithCustomKey(package.Bytes, key);
            var site = await ConnectedSiteAsync();
            // A download by hand (the automated ones refuse a file the site's key cannot read).
            var downloader = new PackageDownloader(site, _log, RawFileSearch);
            string file = null;
            downloader.FinishedPackageDownload += (sender, e) => file = e.FilePath;
            await downloader.RetrieveAsync(new List<int> { 1 });
            Assert.True(new RawFileReader().ReadFile(file, false, false, key).CorrectKey);
            var import = new ImportManager(_connected.Manager, _log);
            var prompts = new List<ImportManager.EncryptionTokenPromptEventArgs>();
            import.EncryptionTokenPrompt += (sender, e) =>
            {
                prompts.Add(e);
                e.Result = PromptResult.Cancel;
            };

            var result = import.Import(file, false, "." + DatabaseExtension, DatabaseExtension, out var created);

            Assert.Equal(ImportManager.ImportResult.Cancelled, result);
            var prompt = Assert.Single(prompts);
            Assert.Equal(4711u, prompt.SiteNumber);
            Assert.Equal(Path.GetFileName(file), prompt.File);
            // The site's stored (blank) key was tried first.
            Assert.True(prompt.IncorrectKey);
            Assert.False(created);
        }

        [Fact]
        public async Task A_logger_connecting_again_joins_the_site_made_for_it_and_starts_its_automation_cycle()
        {
            // The program makes the connected logger's site file, and its automation page turns
            // automation on; then the logger disconnects and is listed and connected again.
            var site = await ConnectedSiteAsync();
            site.DataStore.UpdateAutoActionSettings(null, null, true, false, null, false, null, true, true, false, null);
            await _connected.Manager.OnDeviceDisconnectionAsync(1, ConnectionProtocol.Usb);
            var info = StandInLogger.ListSites().Single();
            Assert.Same(site, await _connected.Manager.OnNewDeviceConnectionAsync(info.Info.ConnectionId, info.Info.Protocol, RawFileSearch, DatabaseExtension, info));
            Assert.Same(site, Assert.Single(_connected.Manager.AllSites));
            Assert.NotNull(site.DataStore);

            // Its first step reports the start on the site's status (then its DispatcherTimer
            // ends it here: see the README).
            Assert.NotNull(site.ConnectedDevices.Automation);
            Assert.StartsWith("AutomationManagerStarted_Message_Text", site.CommonDescriptor.LastConnection.AutomationCurrentStatus);

            // Its download with the import on, then its import step, run here one after the
            // other. A Windows path "folder\name" is here a file beside the folder, so each file
            // goes into the folder under its name first.
            var download = await site.ConnectedDevices.Logger.DownloadUnsentPackagesAsync(_log, site, RawFileSearch, DownloadPackageFileMode.ToAutomatedImportFolder, null);
            var folder = Directory.CreateDirectory(UserSettings.RawDataPath.Value + "\\").FullName;
            var names = download.DownloadedFiles.Select(f => f.Substring(f.LastIndexOf('\\') + 1)).ToList();
            for (int i = 0; i < names.Count; i++)
                File.Move(download.DownloadedFiles[i], Path.Combine(folder, names[i]));
            new BusinessLayer(_connected.Manager);
            await (Task)typeof(AutomationManager).GetMethod("ImportDownloadedFiles", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(site.ConnectedDevices.Automation, new object[] { DatabaseExtension, DatabaseExtension, RawFileSearch });

            // Each file reached ImportManager.Import, which stops at a WPF type here (see the
            // README); the status names the last one.
            var status = site.CommonDescriptor.LastConnection.AutomationCurrentStatus;
            Assert.Equal(3, names.Count);
            Assert.StartsWith("AutomationManagerImportFailed_Message_Text", status);
            Assert.Contains(status.Substring(status.LastIndexOf('/') + 1), names);
        }
    }
}
