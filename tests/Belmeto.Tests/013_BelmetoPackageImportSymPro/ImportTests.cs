using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using Belmeto.Package.Import.SymPro;
using Belmeto.SymProCommon.Structures;
using Belmeto.Tests.Parser;
using Xunit;

namespace Belmeto.Tests.Import
{
    public class ImportTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("import-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void ImportPutsPackageIntoSiteStoreOnceAndFlagsKnownSensorHistory()
        {
            var built = RldBuilder.Build(820600042, 42, RldBuilder.DefaultStart);
            built.RootPackage.DataPoints.OfType<DailySVLogger>().Single().SiteDesc.DegLat = 45.5;
            var rld = Path.Combine(_dir, "site.rld");
            new RawFileWriter().WriteFile(built, rld);
            var read = new RawFileReader().ReadFile(rld, false, false, null);
            var storage = new DataStoreStorage();
            var storePath = Path.Combine(_dir, "site.sdf");
            Assert.True(storage.Create(storePath, null, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            var store = storage.Open(storePath);
            var import = new Belmeto.Package.Import.SymPro.Import();
            var errors = new List<ImportErrorEventArgs>();
            import.ImportError += (sender, args) => errors.Add(args);

            // A new channel configuration is offered as a sensor history change, as the import
            // manager does before importing.
            var change = Assert.Single(import.CheckSensorHistory(store, read.RootPackage));
            Assert.Equal(1, change.NewHistory.Channel);
            Assert.Equal("Anemometer 80m", change.NewHistory.Description);
            store.Add(change.NewHistory);

            var package = import.ImportPackage(store, read, "site.rld", 1234);

            Assert.Equal(package.PackageID, Assert.Single(store.GetAllPackages()).PackageID);
            var points = store.GetAllDataPointAnemometers().ToList();
            Assert.Equal(3, points.Count);
            Assert.All(points, p => Assert.Equal(package.PackageID, p.PackageID));
            Assert.Equal(package.PackageID, Assert.Single(store.GetDailyLogger(null, null, 0)).PackageID);
            Assert.Single(store.GetDailyDigitalChannels(null, null));
            Assert.Equal((short)10, Assert.Single(store.GetEvents(null, null)).Code);
            var file = Assert.Single(store.GetAllFiles());
            Assert.Equal("site.rld", file.FileName);
            Assert.Equal(3, file.DatapointCountCh1);
            Assert.Equal(45.5, store.GetSiteProperty().Latitude);
            Assert.Empty(errors);

            // The same package again: it is recognised and nothing is written twice; its sensor
            // history is reported as already known.
            Assert.Equal(new[] { 1 }, store.IdentifyPreviouslyImportedPackageNumbers(new[] { 1, 2 }));
            Assert.Equal(package.PackageID, import.ImportPackage(store, read, "site.rld", 1234).PackageID);
            Assert.Single(store.GetAllFiles());
            Assert.Equal(3, store.GetAllDataPointAnemometers().Count());
            Assert.Empty(import.CheckSensorHistory(store, read.RootPackage));
            Assert.Equal(ImportErrorType.DuplicateSensorHistory, Assert.Single(errors).ImportError);
        }

        [Fact]
        public void LaterPackageWithChangedSensorIsOfferedAgainstThePreviousHistory()
        {
            var storage = new DataStoreStorage();
            var storePath = Path.Combine(_dir, "site.sdf");
            storage.Create(storePath, null, DataStoreUtilities.CURRENT_DATABASE_SPEC);
            var store = storage.Open(storePath);
            var import = new Belmeto.Package.Import.SymPro.Import();
            IFileReadResult Read(uint sequence, DateTime start, string description)
            {
                var built = RldBuilder.Build(820600042, 42, start);
                built.RootPackage.Header.SequenceNumber = sequence;
                built.RootPackage.DataPoints.OfType<DailyDigitalChannel>().Single().Desc.Sensor.Description = description;
                // A vane with offset 0.01: packed as 100 (0x0064) behind 8 characters of units,
                // its high byte 0 ends the text, so the units read back 9 characters long.
                var vane = new DailyAnalogChannel { Channel = 13, TimeStamp = start };
                vane.Rate.DataType = Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset;
                vane.Desc.Sensor = new SensorDescriptor { Offset = 12, Description = "Vane 80m", SerialNum = "SN13" };
                vane.Desc.Units = "deg     " + (char)0x64;
                built.RootPackage.DataPoints.Add(vane);
                var path = Path.Combine(_dir, sequence + ".rld");
                new RawFileWriter().WriteFile(built, path);
                return new RawFileReader().ReadFile(path, false, false, null);
            }
            var first = Read(1, RldBuilder.DefaultStart, "Anemometer 80m");
            foreach (var change in import.CheckSensorHistory(store, first.RootPackage))
                store.Add(change.NewHistory);
            import.ImportPackage(store, first, "1.rld", 1);

            var same = Read(2, RldBuilder.DefaultStart.AddDays(1), "Anemometer 80m");
            var changed = Read(3, RldBuilder.DefaultStart.AddDays(2), "Anemometer 80m new");

            Assert.Empty(import.CheckSensorHistory(store, same.RootPackage));
            var pair = Assert.Single(import.CheckSensorHistory(store, changed.RootPackage));
            Assert.Equal("Anemometer 80m new", pair.NewHistory.Description);
            Assert.Equal("Anemometer 80m", pair.OldHistory.Description);
        }
    }
}
