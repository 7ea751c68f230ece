namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// First and last package number in a date range and how many packages that is.
    /// </summary>
    public class PackageRangeSummary
    {
        public uint FirstPackageNumber { get; set; }
        public uint LastPackageNumber { get; set; }
        public uint PackageCount { get; set; }
    }
}
