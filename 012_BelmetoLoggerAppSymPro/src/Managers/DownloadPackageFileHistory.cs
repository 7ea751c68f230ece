using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    /// <summary>
    ///     The static (in-memory) collection of all memoized DownloadPackageFileItem instances.
    /// </summary>
    public static class DownloadPackageFileHistory
    {
        /// <summary>
        ///     The private static in-memory collection of <see cref="DownloadPackageFileItem" />.
        /// </summary>
        private static List<DownloadPackageFileItem> history = new List<DownloadPackageFileItem>();

        /// <summary>
        ///     Gets the memoized DownloadPackageFileItem holding the file data bytes.
        /// </summary>
        /// <param name="loggerSerialNumber">The logger serial number of the downloaded logger data.</param>
        /// <param name="packageNumber">The file package number.</param>
        /// <param name="mode">The file download mode.</param>
        /// <returns>
        ///     The matching DownloadPackageFileItem, or null (Nothing) if this DownloadPackageFileItem does not
        ///     currently exist in the DownloadPackageFileHistory.
        /// </returns>
        public static DownloadPackageFileItem GetBytes(uint? loggerSerialNumber, int packageNumber, DownloadPackageFileMode mode)
        {
            // With no serial number the lookup returns null without searching, so callers treat it
            // as a miss and download again. All three keys must match; the same package number
            // under a different mode is a separate entry.
            return loggerSerialNumber.HasValue ? history.FirstOrDefault(h => h.LoggerSerialNumber == loggerSerialNumber && h.PackageNumber == packageNumber && h.Mode == mode) : null;
        }

        /// <summary>
        ///     Puts the specified file data bytes into the DownloadPackageFileHistory.
        /// </summary>
        /// <param name="loggerSerialNumber">The logger serial number of the downloaded logger data.</param>
        /// <param name="packageNumber">The file package number.</param>
        /// <param name="mode">The file download mode.</param>
        /// <param name="filePath">The file path (for reference - not saved to file).</param>
        /// <param name="bytes">The contiguous binary file data bytes.</param>
        public static void PutBytes(uint? loggerSerialNumber, int packageNumber, DownloadPackageFileMode mode, string filePath, byte[] bytes)
        {
            // A null serial number is never stored, matching GetBytes, which never finds one. Data
            // from a logger with no known serial number is simply not memoized.
            if (!loggerSerialNumber.HasValue) return;
            // Replacing rather than updating in place keeps at most one entry per serial number,
            // package number and mode, so lookups by FirstOrDefault never see a stale duplicate.
            // The new item goes to the end of the list.
            var item = history.FirstOrDefault(h => h.LoggerSerialNumber == loggerSerialNumber && h.PackageNumber == packageNumber && h.Mode == mode);
            if (item != null) history.Remove(item);

            // The byte array is stored by reference, so a caller that later changes its array also
            // changes the memoized data. The list is never trimmed, so every distinct key stays in
            // memory for the session.
            history.Add(new DownloadPackageFileItem {LoggerSerialNumber = loggerSerialNumber, PackageNumber = packageNumber, Mode = mode, FilePath = filePath, Bytes = bytes});
        }
    }

    /// <summary>
    ///     A class to utilize the singleton/memoize pattern when downloading package files from a logger.
    /// </summary>
    public class DownloadPackageFileItem
    {
        /// <summary>
        ///     The private member to store the <see cref="LoggerSerialNumber" /> property value.
        /// </summary>
        private uint? loggerSerialNumber;

        /// <summary>
        ///     The private member to store the <see cref="PackageNumber" /> property value.
        /// </summary>
        private int packageNumber;

        /// <summary>
        ///     The private member to store the <see cref="Mode" /> property value.
        /// </summary>
        private DownloadPackageFileMode mode;

        /// <summary>
        ///     The private member to store the <see cref="Bytes" /> property value.
        /// </summary>
        private byte[] bytes;

        /// <summary>
        ///     The private member to store the <see cref="FilePath" /> property value.
        /// </summary>
        private string filePath;

        /// <summary>
        ///     Gets or sets the logger serial number of the downloaded data.
        /// </summary>
        public uint? LoggerSerialNumber
        {
            get { return loggerSerialNumber; }
            set { loggerSerialNumber = value; }
        }

        /// <summary>
        ///     Gets or sets the package number of the data file.
        /// </summary>
        public int PackageNumber
        {
            get { return packageNumber; }
            set { packageNumber = value; }
        }

        /// <summary>
        ///     Gets or sets the DownloadPackageFileMode of the data file.
        /// </summary>
        public DownloadPackageFileMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        ///     Gets or sets the data file bytes.
        /// </summary>
        public byte[] Bytes
        {
            // Returns the stored array itself, so changes made by a reader are seen by later
            // GetBytes calls.
            get { return bytes; }
            set { bytes = value; }
        }

        /// <summary>
        ///     Gets or sets the file path (from where the file was originally downloaded - not necessarily the current
        ///     file from which the data bytes were read).
        /// </summary>
        public string FilePath
        {
            // Kept for reference only. It plays no part in matching, so two downloads from
            // different paths with the same keys replace each other.
            get { return filePath; }
            set { filePath = value; }
        }
    }
}
