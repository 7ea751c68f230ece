namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Package numbers and unsent byte counts per outlet (SD card, RCP, SMTP) of the logger's
    /// package partition; uint.MaxValue means "none".
    /// </summary>
    [System.Serializable]
    public class PackageDataSummary
    {
        public uint MostRecentPackageNumber { get; set; }
        public uint OldestSentPackageNumber { get; set; }
        public uint PartitionSize { get; set; }
        public uint SdOldestUnsentPackageNumber { get; set; }
        public uint SdBytesUnsent { get; set; }
        public uint RcpOldestUnsentPackageNumber { get; set; }
        public uint RcpBytesUnsent { get; set; }
        public uint SmtpOldestUnsentPackageNumber { get; set; }
        public uint SmtpBytesUnsent { get; set; }
    }
}
