/*
 * Abstract base for logged data point records, holding a package ID, a quality byte and a time
 * stamp behind plain properties, with no validation or change notification.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;

    public abstract class DataPoint
    {
        private int port;
        private byte quality;
        private DateTime timestamp;
        private readonly bool filtered;

        protected DataPoint()
        {
        }

        public int PackageID
        {
            get { return port; }
            set { port = value; }
        }

        public byte Quality
        {
            get { return quality; }
            set { quality = value; }
        }

        public DateTime TimeStamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Filtered has no setter, so a derived type or caller cannot change it after construction.
        /// </summary>
        public bool Filtered
        {
            get { return this.filtered; }
        }
    }
}
