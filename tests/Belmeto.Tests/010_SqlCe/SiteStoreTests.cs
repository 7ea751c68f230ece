using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using Belmeto.SymProCommon.Objects;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.SiteStore
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;

    /// <summary>
    /// The site database (010 over 007's IDataStore), used the way 012's ImportManager and site
    /// classes use it: DataStoreStorage makes and opens one file per site.
    /// </summary>
    public class SiteStoreTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2024, 5, 1, 0, 0, 0);
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "sitestore-" + Guid.NewGuid().ToString("N"));
        private readonly DataStoreStorage m_Storage = new DataStoreStorage();
        private readonly List<IDataStore> m_Open = new List<IDataStore>();

        public SiteStoreTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            foreach (var store in m_Open)
                store.Dispose();
            Directory.Delete(m_Folder, true);
        }

        private string NewPath(string name = "site.sdf")
        {
            return Path.Combine(m_Folder, name);
        }

        private IDataStore Open(string path)
        {
            var store = m_Storage.Open(path);
            m_Open.Add(store);
            return store;
        }

        private IDataStore NewStore()
        {
            var path = NewPath();
            Assert.True(m_Storage.Create(path, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            return Open(path);
        }

        [Fact]
        public void CreateCloseOpenKeepsVersionAndDescriptor()
        {
            var path = NewPath();
            var descriptor = new CommonDescriptor { TowerType = "Lattice" };
            descriptor.Identification.SiteNumber = 4711;
            descriptor.Identification.SiteDescription = "North ridge";
            descriptor.Identification.Units = SvUnits.Imperial;
            descriptor.Location.Latitude = 45.5;
            descriptor.Location.TimeZoneOffset = -5;

            Assert.True(m_Storage.Create(path, descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            Assert.False(m_Storage.Create(path, descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            m_Storage.Open(path).Dispose();

            var store = Open(path);
            Assert.True(store.IsValid);
            Assert.Equal(DataStoreUtilities.CURRENT_DATABASE_SPEC, store.GetDatabaseVersion());
            Assert.True(DataStoreUtilities.IsLatestVersion(store));
            Assert.Equal(4711u, store.Descriptor.Identification.SiteNumber);
            Assert.Equal("North ridge", store.Descriptor.Identification.SiteDescription);
            Assert.Equal(SvUnits.Imperial, store.Descriptor.Identification.Units);
            Assert.Equal(45.5, store.Descriptor.Location.Latitude);
            Assert.Equal(-5, store.Descriptor.Location.TimeZoneOffset);
            Assert.Equal("Lattice", store.Descriptor.TowerType);

            Assert.True(m_Storage.Exists(path));
            m_Open.Remove(store);
            m_Storage.Delete(store);
            Assert.False(m_Storage.Exists(path));
        }

        [Fact]
        public void SitePropertyIsReadAndUpdatedIncludingKeyAndPin()
        {
            var path = NewPath();
            Assert.True(m_Storage.Create(path, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            var store = Open(path);
            Assert.True(store.HasSiteProperty);

            store.UpdateSiteProperty("Ridge", "Wind 2024", "Tubular", Day, SvUnits.Metric);
            store.UpdateSiteProperty("Hill top", true, 45.25, -93.5, 310.0, 2.5m);
            store.UpdateSitePropertyEncryptionKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
            store.UpdateSitePropertyPin(1234);

            store.Dispose();
            m_Open.Remove(store);
            store = Open(path);
            var property = store.GetSiteProperty();
            Assert.Equal("Ridge", property.SiteDescription);
            Assert.Equal("Wind 2024", property.Project);
            Assert.Equal(Day, property.CommissionDate);
            Assert.Equal("Hill top", property.Location);
            Assert.Equal(2.5m, property.Timezone);
            Assert.Equal(310.0, property.Elevation);
            Assert.Equal(Enumerable.Range(1, 16).Select(i => (byte)i), property.EncryptionKey);
            Assert.Equal(1234, property.Pin);
            Assert.Equal("Ridge", store.Descriptor.Identification.SiteDescription);
            Assert.Equal(1234u, store.Descriptor.RemoteSettings.Pin);
        }

        [Fact]
        public void PackagesFilesDataPointsAndDailyRecordsAreStoredReadAndDeleted()
        {
            var store = NewStore();
            var package = new Package { Number = 17, SerialNumber = 820600123, TimeStamp = Day, Spec = 2 };
            store.Add(package);
            Assert.NotEqual(0, package.PackageID);
            var file = new Belmeto.Logger.Repository.SymphoniePro.Types.File { PackageID = package.PackageID, FileName = "000017.rld", FirstDatapoint = Day, LastDatapoint = Day.AddHours(1) };
            store.Add(file);
            Assert.NotEqual(0, file.FileID);

            store.BulkCopy(LoggerTable.GenericChannels, Enumerable.Range(0, 6).Select(i => new DataPointsSVGeneric { PackageID = package.PackageID, TimeStamp = Day.AddMinutes(10 * i), Channel = (short)(13 + i % 2), Average = i, SD = 0.5, Minimum = i - 1, Maximum = i + 1 }).ToList());
            store.BulkCopy("Product_DataPointsSVAnem", new[] { new DataPointsSVAnemometer { PackageID = package.PackageID, TimeStamp = Day, Channel = 1, Average = 7.5, Gust = 12 } });
            store.BulkCopy(LoggerTable.DailyLoggers, new List<DailySVLogger> { new DailySVLogger { PackageID = package.PackageID, TimeStamp = Day, IPackSerial = 555, IPackFW = 3, SiteDescription = "Ridge" } });
            store.Add(new DailySVDigitalChannel { PackageID = package.PackageID, TimeStamp = Day, Channel = 1, Description = "Anemometer 1", SerialNum = "179500123" });
            store.Add(new Note { TimeStamp = Day, Username = "tech", Note1 = "saves the digital channel queued before it" });

            var generic = store.GetDataPointGenerics(Day.AddMinutes(10), Day.AddMinutes(50), 13).ToList();
            Assert.Equal(new[] { 2.0, 4.0 }, generic.Cast<DataPointsSVGeneric>().Select(p => p.Average));
            Assert.Equal(5, store.GetDataPointGenerics(Day.AddMinutes(10), null).Count());
            Assert.Equal(12, store.GetDataPointAnemometers(null, null).Cast<DataPointsSVAnemometer>().Single().Gust);
            Assert.Equal("Anemometer 1", store.GetDailyDigitalChannels(null, null).Single().Description);
            Assert.Equal(555, store.GetDistinctIPackSerials(null, null).Single().IPackSerial);
            var read = store.GetPackage(17);
            Assert.Equal(820600123, read.SerialNumber);
            Assert.Equal(6, read.DataPointsSVGenerics.Count);
            Assert.Equal(12, read.DataPointsSVAnemometers.Single().Gust);
            Assert.Equal("000017.rld", store.GetAllFiles().Single().FileName);
            Assert.Equal(new[] { 17 }, store.IdentifyPreviouslyImportedPackageNumbers(new[] { 16, 17 }));
            Assert.Equal(Day, store.FirstPackageTimestamp);

            store.DeletePackageData(17);
            Assert.False(store.HasPackage);
            Assert.Empty(store.GetDataPointGenerics(null, null));
            Assert.Empty(store.GetDailyDigitalChannels(null, null));
            Assert.Empty(store.GetAllFiles());
        }

        [Fact]
        public void EventsNotesAndSerialNumberHistoryAreAddedUpdatedAndDeleted()
        {
            var store = NewStore();
            var package = new Package { Number = 3, SerialNumber = 1, TimeStamp = Day };
            store.Add(package);
            store.BulkCopy(LoggerTable.EventItems, new List<EventItem>
            {
                new EventItem { PackageID = package.PackageID, TimeStamp = Day.AddHours(1), Class = EventClass.Info, Code = 10, ParentOrder = 1 },
                new EventItem { PackageID = package.PackageID, TimeStamp = Day.AddHours(2), Class = EventClass.Fault, Code = 20, ParentOrder = 2 }
            });
            var first = store.GetEvent(package.PackageID, Day.AddHours(1));
            store.UpdateEventItem(first, (byte)EventClass.Action, 11, 5, null, null);
            Assert.Equal(new short[] { 11, 20 }, store.GetEvents(Day, null).Select(e => e.Code));
            Assert.Equal(EventClass.Action, store.GetEvent(package.PackageID, Day.AddHours(1)).Class);
            store.Delete(store.GetEvent(package.PackageID, Day.AddHours(2)));
            store.Add(new SerialNumberHistory { TimeStamp = Day, SerialNumber = 42 });
            Assert.Single(store.GetEvents(null, null));

            var note = new Note { TimeStamp = Day, Username = "tech", Note1 = "first visit" };
            store.Add(note);
            note = store.GetAllNotes().Single();
            note.Note1 = "boom replaced";
            store.UpdateNote(note);
            Assert.Equal("boom replaced", store.GetAllNotes().Single().Note1);
            store.Delete(note);
            Assert.Empty(store.GetAllNotes());

            var history = store.GetSerialNumberHistories().Single();
            Assert.Equal(42, history.SerialNumber);
            store.Delete(history);
            Assert.Empty(store.GetSerialNumberHistories());
        }

        private static SensorHistory History(byte channel, DateTime timeStamp, string serial, double scale = 0.76)
        {
            return new SensorHistory { Channel = channel, TimeStamp = timeStamp, Description = "Anem", SerialNumber = serial, ScaleFactor = scale, Offset = 0.35, DataType = (short)SVDataType.Anem, Units = "m/s" };
        }

        [Fact]
        public void SensorHistoryIsQueriedEditedAndCollapsed()
        {
            var store = NewStore();
            store.Add(History(1, Day, "A"));
            store.Add(History(1, Day.AddDays(10), "A"));
            store.Add(History(1, Day.AddDays(20), "B"));
            store.Add(History(2, Day, "C"));

            Assert.Equal(4, store.GetSensorHistory().Count());
            Assert.Equal(3, store.GetSensorHistory(1).Count());
            Assert.Equal("C", store.GetSensorHistory(2, Day).SerialNumber);
            Assert.Equal(4, store.GetSensorHistory(SVDataType.Anem).Count());
            Assert.Equal(2, store.GetDistinctSensorHistory(SVDataType.Anem).Count());
            Assert.Equal(Day.AddDays(10), store.GetPreviousSensorHistory(1, Day.AddDays(20)).TimeStamp);
            Assert.Equal(Day.AddDays(20), store.GetNextSensorHistory(1, Day.AddDays(10)).TimeStamp);
            Assert.Equal("A", store.GetMostRecentSensorHistory(1, Day.AddDays(15)).SerialNumber);

            store.CollapseDuplicateAdjacentHistories();
            Assert.Equal(new[] { Day, Day.AddDays(20) }, store.GetSensorHistory(1).Select(h => h.TimeStamp));

            var original = store.GetSensorHistory(1, Day.AddDays(20));
            store.EditSensorHistory(original, History(1, Day.AddDays(20), "A"));
            Assert.Equal(new[] { Day }, store.GetSensorHistory(1).Select(h => h.TimeStamp));

            store.UpdateSensorHistoryItem(store.GetSensorHistory(2, Day), 90, "Vane", 40m, (short)SVDataType.Vane, 0, 1, null, "D", "deg", 0, 0, 0, 0, 0, 0, 0, 0, true, false);
            Assert.Equal("D", store.GetSensorHistory(2, Day).SerialNumber);
            store.DeleteSensorHistory(store.GetSensorHistory(2, Day));
            Assert.Empty(store.GetSensorHistory(2));
        }

        [Fact]
        public void SensorHistoriesAddedTogetherKeepCalculatedFunctionAndType()
        {
            var store = NewStore();
            var ratio = History(20, Day, "R");
            ratio.CalculatedFunction = CalculatedMathFunction.Ratio;
            ratio.CalculatedType = CalculatedDataType.UInt16DivideBy100;
            store.AddAll(new[] { ratio });
            store.Add(History(1, Day, "A"));

            var read = store.GetSensorHistory(20, Day);
            Assert.Equal(CalculatedMathFunction.Ratio, read.CalculatedFunction);
            Assert.Equal(CalculatedDataType.UInt16DivideBy100, read.CalculatedType);
        }

        [Fact]
        public void LastConnectionAutomationAndSavedReportsAreKept()
        {
            var store = NewStore();
            store.UpdateLastConnection(Day, 31, 820600123, 8206, 125, -71);
            store.UpdateLastConnectioniPack(Day.AddMinutes(5), 12, 555, 1);
            var last = store.GetLastConnection();
            Assert.Equal(Day.AddMinutes(5), last.LastConnectionTime);
            Assert.Equal(820600123, last.LastLoggerSerialNumber);
            Assert.Equal(555, last.LastiPackSerialNumber);
            Assert.Equal((short)125, store.Descriptor.LastConnection.MainBattery);

            store.UpdateAutoActionSettings(Day, true, true, "fw.bin", false, null, true, true, false);
            store.UpdateAutomationStarted(Day.AddHours(1));
            var automation = store.GetAutoActionSetting();
            Assert.Equal("fw.bin", automation.AutoActionLoggerFWLocation);
            Assert.Equal(Day.AddHours(1), automation.AutomationStarted);
            Assert.True(store.Descriptor.AutomationIsEnabled);
            Assert.True(store.Descriptor.LastConnection.AutomationRunning);

            var report = new Report { ReportName = "Monthly", ReportType = 1 };
            store.Add(report);
            store.Add(new SeriesDefinition { ReportID = report.ReportID, Channel = 1, SensorType = 0, DataType = 1, Units = "m/s" });
            store.Add(new SeriesDefinition { ReportID = report.ReportID, Channel = 2, SensorType = 0, DataType = 1, Units = "m/s" });
            Assert.Equal("Monthly", store.GetSavedReports().Single().ReportName);
            Assert.Equal(new byte[] { 1, 2 }, store.GetSeriesDefinitions(report.ReportID).Select(s => s.Channel));
            store.DeleteReport(report);
            Assert.Empty(store.GetSavedReports());
            Assert.Empty(store.GetSeriesDefinitions(report.ReportID));
        }

        [Fact]
        public void OpeningAFileThatIsNoStoreEndsInDataAccessException()
        {
            var path = NewPath("notes.txt");
            System.IO.File.WriteAllText(path, "this is not a site database");
            Assert.Throws<DataAccessException>(() => m_Storage.Open(path));
            Assert.Throws<DataAccessException>(() => m_Storage.Open(NewPath("missing.sdf")));
            Assert.False(m_Storage.Exists(NewPath("missing.sdf")));
        }
    }
}
