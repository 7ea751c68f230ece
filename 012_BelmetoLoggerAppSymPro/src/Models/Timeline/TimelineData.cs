using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    /// <summary>
    /// A site's timeline as read from its data store: the packages with their imported files, the
    /// notes and the sensor histories. DataLoaded is false when a package has no file (bad data).
    /// </summary>
    public class TimelineData
    {
        private readonly IDataStore dataStore;

        public TimelineData(IDataStore dataStore)
        {
            this.dataStore = dataStore;
            this.ReloadTimelineData(true);
        }

        public bool DataLoaded { get; private set; }

        public List<Package> Packages { get; private set; } = new List<Package>();

        public List<Note> Notes { get; private set; } = new List<Note>();

        public List<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory> SensorHistories { get; private set; } = new List<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>();

        public DateTime FirstDate => this.Packages.Count == 0 ? DateTime.UtcNow : this.Packages.Min(p => p.StartDate);

        public DateTime LastDate => this.Packages.Count == 0 ? DateTime.UtcNow : this.Packages.Max(p => p.EndDate);

        /// <summary>
        /// Reads the packages again; with all, the notes and sensor histories too.
        /// </summary>
        public void ReloadTimelineData(bool all)
        {
            // The store's packages come without their files: those are read once and matched.
            var files = this.dataStore.GetFiles().ToLookup(f => f.PackageID);
            var countProperties = typeof(Belmeto.Logger.Repository.SymphoniePro.Types.File).GetProperties().Where(f => f.Name.StartsWith("DatapointCountCh")).ToList();
            this.Packages = this.dataStore.GetAllPackages().Select(p =>
            {
                var package = new Package { PackageID = p.PackageID, TimeStamp = p.TimeStamp, Number = p.Number, EventCount = p.EventItems.Count, RemoteCommLogCount = p.DataPointsSVRemoteComms.Count };
                var file = files[p.PackageID].FirstOrDefault();
                if (file != null)
                {
                    package.File = new File
                    {
                        FileID = file.FileID, PackageID = file.PackageID, Package = package, FileName = file.FileName, FileSize = file.FileSize, ImportDate = file.ImportDate,
                        FirstDatapoint = file.FirstDatapoint, LastDatapoint = file.LastDatapoint,
                        DataPointCount = countProperties.Sum(f => (short)f.GetValue(file))
                    };
                }
                return package;
            }).OrderBy(p => p.TimeStamp).ToList();
            if (all)
            {
                this.ReloadNotes();
                this.ReloadSensorHistory();
            }
            this.DataLoaded = this.Packages.All(p => p.File != null);
        }

        public void ReloadNotes()
        {
            this.Notes = this.dataStore.GetAllNotes().Select(n => new Note { NoteID = n.NoteID, TimeStamp = n.TimeStamp, Note1 = n.Note1, Username = n.Username }).ToList();
        }

        public void ReloadSensorHistory()
        {
            this.SensorHistories = this.dataStore.GetSensorHistory().ToList();
        }
    }
}
