/*
 * Describes an imported file belonging to a package, with its size, data point count, import date
 * and optional first and last data point times.
 */
#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    using Belmeto.LoggerApp.SymPro.Interfaces;

    public class File
    {
        #region Constructor

        public File()
        {
        }
        #endregion

        #region Properties - Public
        public int FileID { get; set; }
        public int PackageID { get; set; }
        public Package Package { get; set; }
        public string FileName { get; set; }
        public int? FileSize { get; set; }
        public int DataPointCount { get; set; }
        public System.DateTime ImportDate { get; set; }
        public System.DateTime? FirstDatapoint { get; set; }
        public System.DateTime? LastDatapoint { get; set; }
        /// <summary>
        /// Falls back to the owning Package's dates when no data point time is known; if that
        /// Package's File is this same object, Package sees the same null and returns its own
        /// TimeStamp.
        /// </summary>
        public System.DateTime StartDate
        {
            get
            {
                return this.FirstDatapoint.HasValue ? this.FirstDatapoint.Value : Package.StartDate;
            }
        }
        public System.DateTime EndDate
        {
            get
            {
                return this.LastDatapoint.HasValue ? this.LastDatapoint.Value : Package.EndDate;
            }
        }
        #endregion
    }
}
