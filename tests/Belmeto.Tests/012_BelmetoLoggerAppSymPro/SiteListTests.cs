using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using SerialNumberHistory = Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.SymProCommon.Objects;
using Xunit;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;

namespace Belmeto.Tests.LoggerApp
{
    /// <summary>
    /// The site list of 012's SymPROSiteManager over site databases made with 010 in a folder that
    /// the site folder setting points at, as 020's fleet view refreshes it.
    /// </summary>
    [Collection("Logger stand-in")]
    public class SiteListTests
    {
        /// <summary>A site database of the site number that has recorded the logger serial.</summary>
        internal static string CreateSite(string folder, string name, uint siteNumber, int serialNumber)
        {
            var path = Path.Combine(folder, name);
            var descriptor = new CommonDescriptor();
            descriptor.Identification.SiteNumber = siteNumber;
            Assert.True(new DataStoreStorage().Create(path, descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            using (var store = new DataStoreStorage().Open(path))
                store.Add(new SerialNumberHistory { TimeStamp = DateTime.UtcNow, SerialNumber = serialNumber });
            return path;
        }

        /// <summary>
        /// A site database made at the path, into which 013's Import put the .rld file (its sensor
        /// histories first, as the import manager does), opened as the program opens a site file.
        /// </summary>
        internal static ISymPROSite ImportedSite(string rld, string storePath)
        {
            var read = new RawFileReader().ReadFile(rld, false, false, null);
            Assert.True(new DataStoreStorage().Create(storePath, null, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            using (var store = new DataStoreStorage().Open(storePath))
            {
                var import = new Belmeto.Package.Import.SymPro.Import();
                foreach (var change in import.CheckSensorHistory(store, read.RootPackage))
                    store.Add(change.NewHistory);
                import.ImportPackage(store, read, Path.GetFileName(rld), (int)new FileInfo(rld).Length);
            }
            return new SymPROSiteManager(null, new List<ISymPROSite>(), null).GetSiteByPath(storePath);
        }

        [Fact]
        public async Task The_site_list_holds_the_site_databases_of_the_folder_found_by_serial_and_site_number()
        {
            using (var siteFolder = new SiteFolder())
            {
                var first = CreateSite(siteFolder.Folder, "004711.sdf", 4711, 820123);
                var second = CreateSite(siteFolder.Folder, "000815.sdf", 815, 820999);
                File.WriteAllText(Path.Combine(siteFolder.Folder, "notes.txt"), "no site");

                var sites = await siteFolder.Manager.RefreshSiteListAsync(true, "*.sdf", ".sdf");

                Assert.Equal(new[] { first, second }.OrderBy(p => p), sites.Select(s => s.DataStore.Path).OrderBy(p => p));
                Assert.Equal(first, siteFolder.Manager.GetSiteBySerialNumber(820123).DataStore.Path);
                Assert.Equal(second, siteFolder.Manager.GetSiteBySerialNumber(820999).DataStore.Path);
                Assert.Null(siteFolder.Manager.GetSiteBySerialNumber(1));
                Assert.Equal(second, siteFolder.Manager.GetSitesBySiteNumber(815).Single().DataStore.Path);
                Assert.Empty(siteFolder.Manager.GetSitesBySiteNumber(1));

                // A second refresh keeps each file once.
                Assert.Equal(2, (await siteFolder.Manager.RefreshSiteListAsync(false, "*.sdf", ".sdf")).Count);
            }
        }

        [Fact]
        public void A_channel_mapped_onto_another_takes_its_place_among_the_histories_by_export_channel()
        {
            var dir = Directory.CreateTempSubdirectory("sites-").FullName;
            try
            {
                Belmeto.Tests.Export.ExportTests.ReadSample(dir);
                var site = ImportedSite(Path.Combine(dir, "sample.rld"), Path.Combine(dir, "000042.sdf"));
                Assert.Equal(new[] { 1, 2 }, SensorHistoryUtilities.GetSortedHistories(site, true).Keys);

                // The user maps channel 2 onto export channel 1 in the sensor history editor.
                var history = site.DataStore.GetSensorHistory().Single(h => h.Channel == 2);
                var mapped = history.Clone();
                mapped.ExportChannel = 1;
                site.DataStore.EditSensorHistory(history, mapped);

                var byExportChannel = SensorHistoryUtilities.GetSortedHistories(site, true);
                Assert.Equal(new[] { 1 }, byExportChannel.Keys);
                Assert.Equal(2, Assert.Single(byExportChannel[1].Values).Channel);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
