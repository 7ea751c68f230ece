/*
 * Holds package numbers and byte counters for a logger's internal memory, kept separately for
 * SMTP, SD and RCP, and derives megabyte figures from them using 1 MB = 1,000,000 bytes.
 * InternalMemoryUsedMB takes the smallest unsent byte count among the channels through
 * ComputeLeast, and InternalMemoryAvailableMB subtracts that from PartitionSize. All counters are
 * uint and start at zero, and nothing here checks that they agree with one another.
 */
using System;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    public class LoggerPackageStatusInfo
    {
        /// <summary>
        /// A uint, so the largest partition it can describe is 4,294,967,295 bytes, about 4295 MB.
        /// </summary>
        private uint _PartitionSize;
        private uint _PackageNumberOldestSent;
        private uint _PackageNumberMostRecent;
        /// <summary>
        /// Null until a caller assigns a date.
        /// </summary>
        private DateTime? _OldestPackageDate;
        /// <summary>
        /// Each channel has the same three counters: oldest unsent package number, bytes unsent and
        /// bytes sent.
        /// </summary>
        private uint _SMTPOldestUnsentPackageNum;
        private uint _SMTPBytesUnsent;
        private uint _SMTPBytesSent;
        private uint _SDOldestUnsentPackageNum;
        private uint _SDBytesUnsent;
        private uint _SDBytesSent;
        private uint _RCPOldestUnsentPackageNum;
        private uint _RCPBytesUnsent;
        private uint _RCPBytesSent;

        public LoggerPackageStatusInfo()
        {
        }

        public uint PartitionSize
        {
            get { return this._PartitionSize; }
            set { this._PartitionSize = value; }
        }
        public uint PackageNumberOldestSent
        {
            get { return this._PackageNumberOldestSent; }
            set { this._PackageNumberOldestSent = value; }
        }
        public uint PackageNumberMostRecent
        {
            get { return this._PackageNumberMostRecent; }
            set { this._PackageNumberMostRecent = value; }
        }
        public DateTime? OldestPackageDate
        {
            get { return this._OldestPackageDate; }
            set { this._OldestPackageDate = value; }
        }
        public uint SMTPOldestUnsentPackageNum
        {
            get { return this._SMTPOldestUnsentPackageNum; }
            set { this._SMTPOldestUnsentPackageNum = value; }
        }
        public uint SMTPBytesUnsent
        {
            get { return this._SMTPBytesUnsent; }
            set { this._SMTPBytesUnsent = value; }
        }
        public uint SMTPBytesSent
        {
            get { return this._SMTPBytesSent; }
            set { this._SMTPBytesSent = value; }
        }
        public uint SDOldestUnsentPackageNum
        {
            get { return this._SDOldestUnsentPackageNum; }
            set { this._SDOldestUnsentPackageNum = value; }
        }
        public uint SDBytesUnsent
        {
            get { return this._SDBytesUnsent; }
            set { this._SDBytesUnsent = value; }
        }
        public uint SDBytesSent
        {
            get { return this._SDBytesSent; }
            set { this._SDBytesSent = value; }
        }
        public uint RCPOldestUnsentPackageNum
        {
            get { return this._RCPOldestUnsentPackageNum; }
            set { this._RCPOldestUnsentPackageNum = value; }
        }
        public uint RCPBytesUnsent
        {
            get { return this._RCPBytesUnsent; }
            set { this._RCPBytesUnsent = value; }
        }
        public uint RCPBytesSent
        {
            get { return this._RCPBytesSent; }
            set { this._RCPBytesSent = value; }
        }

        /// <summary>
        /// Example: PartitionSize 8,000,000 with unsent SD 3,000,000, RCP 1,500,000 and SMTP
        /// 2,000,000 gives used 1.5 MB and available 8.0 − 1.5 = 6.5 MB. There is no clamp, so the
        /// result goes negative if the smallest unsent count exceeds PartitionSize.
        /// </summary>
        public double InternalMemoryAvailableMB
        {
            get { return this.PartitionSize / 1000000.0 - this.InternalMemoryUsedMB; }
        }
        public double InternalMemoryUsedMB
        {
            // Returns 0 whenever any channel reports zero unsent bytes, since ComputeLeast returns
            // the minimum.
            get { return this.ComputeLeast() / 1000000.0; }
        }

        public bool UnsentPackagesExist
        {
            // This is true when any of the RCP, SMTP or SD unsent counts is non-zero. If all are 0
            // the result is false.
            get { return (!this.RCPBytesUnsent.Equals(0u) || !this.SMTPBytesUnsent.Equals(0u) || !this.SDBytesUnsent.Equals(0u)); }
        }

        /// <summary>
        /// The uint arguments select the uint overload of Math.Min, so no sign or precision issues
        /// arise before the result is widened to double on return.
        /// </summary>
        private double ComputeLeast()
        {
            return Math.Min(Math.Min(Math.Min(SDBytesUnsent, RCPBytesUnsent), SDBytesUnsent), SMTPBytesUnsent);
        }
    }
}
