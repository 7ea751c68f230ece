using System;
using System.IO;
using System.Linq;
using Belmeto.Common.IO;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public class PackageFileWriter : IPackageFileWriter
    {
        private readonly IFileProxy _fileProxy;
        private readonly IDirectoryProxy _directoryProxy;
        private readonly IUserSettingsWrapper _userSettingsWrapper;

        public PackageFileWriter()             
            : this(new FileProxy(), new DirectoryProxy(), new UserSettingsWrapper())
        {
        }

        public PackageFileWriter(IFileProxy fileProxy, IDirectoryProxy directoryProxy, IUserSettingsWrapper userSettingsWrapper)
        {
            _fileProxy = fileProxy;
            _directoryProxy = directoryProxy;
            _userSettingsWrapper = userSettingsWrapper;
        }

        /// <summary>
        /// Calculate the file name from the data and save the file.
        /// </summary>
        /// <param name="downloadMode"></param>
        /// <param name="rawFileSearch"></param>
        /// <param name="packageBytes"></param>
        /// <param name="timeZoneOffset"></param>
        /// <returns></returns>
        public Tuple<bool, string, byte[]> Save(DownloadPackageFileMode downloadMode, string rawFileSearch,
            byte[] packageBytes, double timeZoneOffset)
        {
            // Used to determine the file name
            var trustedFileName = TrustedFileName(packageBytes, timeZoneOffset);

            try
            {
                var fileName = GetUnTrustedFileName(downloadMode, rawFileSearch, trustedFileName);
                // An empty name only comes from HeaderOnlyDontSave; nothing is written then, yet
                // the call still returns true with the empty name.
                if (fileName != string.Empty)
                {
                    _fileProxy.WriteAllBytes(fileName, packageBytes);
                }

                return Tuple.Create(true, fileName, packageBytes);
            }
            catch (Exception ex)
            {
                // On failure the second item holds the exception message, not a file name, so
                // callers must check the first item before using it as a path.
                return Tuple.Create(false, ex.Message, packageBytes);
            }

        }

        /// <summary>
        /// This writes data to a different unprocessed folder when the deserialization to RawFilePackege fails.
        /// </summary>
        /// <param name="downloadMode"></param>
        /// <param name="rawFileSearch"></param>
        /// <param name="packageBytes"></param>
        /// <param name="timeZoneOffset"></param>
        public void Quarantine(DownloadPackageFileMode downloadMode, string rawFileSearch, byte[] packageBytes, double timeZoneOffset)
        {
            // Don't quarantine when there are no bytes, this happens when there aren't more packages.
            if (packageBytes == null || (!packageBytes.Any()) || downloadMode.Equals(DownloadPackageFileMode.HeaderOnlyDontSave))
            {
                return;
            }
            // Used to determine the file name
            var trustedFileName = TrustedFileName(packageBytes, timeZoneOffset);

            // This overload puts the file straight under RawDataPath, with no subfolder and no
            // prefix, which keeps quarantined files apart from the saved ones.
            var quarantineFileName = GetUnTrustedFileName(trustedFileName, downloadMode, rawFileSearch);

            // Throw away data when we can not determine the file name, this can happen when we have a corrupted header.
            if (string.IsNullOrWhiteSpace(quarantineFileName))
            {
                return;
            }

            try
            {
                _fileProxy.WriteAllBytes(quarantineFileName, packageBytes);
            }
            catch (DirectoryNotFoundException)
            {
                var directoryName = Path.GetDirectoryName(quarantineFileName);
                _directoryProxy.CreateDirectory(directoryName);
                _fileProxy.WriteAllBytes(quarantineFileName, packageBytes);
            }
        }

        /// <summary>
        /// Method to create the file name in the raw data folder from the trusted file name
        /// </summary>
        /// <param name="trustedFileName"></param>
        /// <param name="downloadMode"></param>
        /// <param name="rawFileSearch"></param>
        /// <returns></returns>
        internal string GetUnTrustedFileName(string trustedFileName, DownloadPackageFileMode downloadMode, string rawFileSearch)
        {
            if (downloadMode.Equals(DownloadPackageFileMode.HeaderOnlyDontSave))
            {
                return string.Empty;
            }

            return $"{_userSettingsWrapper.RawDataPath}\\" +
                   $"{trustedFileName}" +
                   rawFileSearch.Replace("?", string.Empty).Replace("*", string.Empty);
        }

        /// <summary>
        /// Method to create the file name from the trusted file name and combine it with the file storage path.
        /// R2 where 2 is the year of deployment.
        /// </summary>
        /// <param name="downloadMode"></param>
        /// <param name="rawFileSearch"></param>
        /// <param name="trustedFileName"></param>
        /// <returns></returns>
        private string GetUnTrustedFileName(DownloadPackageFileMode downloadMode, string rawFileSearch, string trustedFileName)
        {
            var unTrustedFileName = string.Empty;

            switch(downloadMode)
            {
                case DownloadPackageFileMode.ToAutomatedImportFolder:
                    unTrustedFileName = $"{_userSettingsWrapper.RawDataPath}\\" +
                                        "NRGPXF" + $"{trustedFileName}" +
                                        rawFileSearch.Replace("?", string.Empty).Replace("*", string.Empty);
                    break;

                case DownloadPackageFileMode.ToRawFolder:
                case DownloadPackageFileMode.ToRawFolderForAutomatedActions:                
                    // Both raw-folder modes write under the same fixed subfolder, so files from
                    // either mode can share a name and overwrite each other.
                    unTrustedFileName = $"{_userSettingsWrapper.RawDataPath}\\" +
                                                 "R2\\FTT_UNSENT\\" + $"{trustedFileName}" +
                                                 rawFileSearch.Replace("?", string.Empty).Replace("*", string.Empty);
                    break;

                case DownloadPackageFileMode.HeaderOnlyDontSave:
                    break;
            }

            return unTrustedFileName;
        }

        /// <summary>
        /// Method to create the trusted file name from the time zone and file header
        /// </summary>
        /// <param name="packageBytes"></param>
        /// <param name="trustedTimeZoneOffset"></param>
        /// <returns></returns>
        private string TrustedFileName(byte[] packageBytes, double trustedTimeZoneOffset)
        {
            var trustedFileName = TrustedHeaderFileName(packageBytes, trustedTimeZoneOffset);

            // A header without a site number is named again using the site number from the header
            // together with the parsed package contents.
            if (trustedFileName.StartsWith(FileHeader.FileHeaderNoSiteNumberId))
            {
                trustedFileName = UntrustedSiteNumberFileName(packageBytes);
            }

            return trustedFileName;
        }

        /// <summary>
        /// Method to create the trusted file name from the file header and return a result when a exception occurs
        /// </summary>
        /// <param name="packageBytes"></param>
        /// <returns></returns>
        private string UntrustedSiteNumberFileName(byte[] packageBytes)
        {
            try
            {
                var header = new FileHeader(packageBytes);
                var raw = new RawFileReader();
                var newPackages = raw.ReadPackage(packageBytes, 0);
                return newPackages.GetFileName(header.SiteNumber);
            }
            catch
            {
                // The fallback name uses the full date, a 24-hour clock and a unique suffix,
                // so separate failures never produce the same name.
                return "FHB" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N");
            }
        }

        /// <summary>
        /// Method to create the trusted file name from the file header and return a result when a exception occurs
        /// </summary>
        /// <param name="packageBytes"></param>
        /// <param name="trustedTimeZoneOffset"></param>
        /// <returns></returns>
        private string TrustedHeaderFileName(byte[] packageBytes, double trustedTimeZoneOffset)
        {
            try
            {
                var header = new FileHeader(packageBytes);
                return header.GetFileName(trustedTimeZoneOffset);
            }
            catch
            {
                return "FHB" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N");
            }
        }
    }
}
