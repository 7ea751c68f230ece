namespace Belmeto.LoggerApp.SymPro
{
    using System;
    using System.Threading.Tasks;
    using LoggerApp.SymPro.Interfaces;
    using LoggerApp.SymPro.Managers;
    using LoggerApp.SymPro.Models;
    using Belmeto.Common.IO;
    using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;
    using Belmeto.SymProCommon.Interfaces;

    /// <summary>
    /// Implementation class to download packages.
    /// </summary>
    public class PackageDownloader : IPackageDownloader
    {
        /// <summary>
        /// Held as the site whose connected logger, data store and identification supply every
        /// package download; only read, never replaced.
        /// </summary>
        internal readonly ISymPROSite _Site;

        /// <summary>
        /// Passed unchanged to the logger for each package; this class never evaluates the pattern
        /// itself.
        /// </summary>
        private readonly string _RawFileSearchPattern;

        private readonly IFileProxy _FileProxy;

        private readonly IMessageLogger _logListener;
        /// <summary>
        /// Read only between packages, so a Cancel call never interrupts a package already in
        /// progress.
        /// </summary>
        private bool _Cancelled;

        public PackageDownloader(
            ISymPROSite site,
            IMessageLogger messageLogger,
            string rawFileSearchPattern)
            : this(site, messageLogger, rawFileSearchPattern, new FileProxy())
        {
        }

        /// <summary>
        /// File access goes through the proxy so the existence check on each downloaded file can be
        /// substituted.
        /// </summary>
        public PackageDownloader(
            ISymPROSite site,
            IMessageLogger messageLogger,
            string rawFileSearchPattern,
            IFileProxy fileProxy)
        {
            _Cancelled = false;
            _Site = site;
            _logListener = messageLogger;
            _RawFileSearchPattern = rawFileSearchPattern;
            _FileProxy = fileProxy;
        }

        /// <summary>
        /// This represents a progress change.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// This event is called before a package is downloaded.
        /// </summary>
        public event EventHandler<PackageDownloadEventArgs> StartingPackageDownload;

        /// <summary>
        /// This event is called after a package is downloaded.
        /// </summary>
        public event EventHandler<PackageDownloadEventArgs> FinishedPackageDownload;

        /// <summary>
        /// This event is called if the downloading of packages is canceled.
        /// </summary>
        public event EventHandler<PackageDownloadEventArgs> DownloadCanceled;

        /// <summary>
        /// This event is called if there is an error while downloading the package.
        /// </summary>
        public event EventHandler<PackageDownloadFailedEventArgs> PackageDownloadFailed;

        /// <summary>
        /// Downloads the packages in the list.
        /// </summary>
        /// <param name="packageNumbers">
        /// A list of package numbers to download.
        /// </param>
        public async Task RetrieveAsync(System.Collections.Generic.List<int> packageNumbers)
        {
            // An empty list, a site with no connected devices or a disconnected logger ends the
            // call without raising any event.
            if (!packageNumbers.HasItems() ||
                null == _Site.ConnectedDevices ||
                !_Site.ConnectedDevices.Logger.IsConnected)
            {
                return;
            }

            // Counts only packages that finished, so failed packages never advance the progress.
            var progressCount = 0; 
            foreach (var packageNumber in packageNumbers)
            {
                // Checked before each package; the canceled event carries the package that would
                // have been next and an empty path.
                if (_Cancelled)
                {
                    RaiseDownloadCanceled(packageNumber, string.Empty);
                    break;
                }

                RaiseStartingToDownloadPackage(packageNumber);
                
                var localPackageFilePath = string.Empty;
                try
                {
                    // The on-logger message is skipped for serial connections, both when it is set
                    // and when it is cleared.
                    if (_Site.ConnectedDevices.Logger.ConnectionProtocol != ConnectionProtocol.Serial)
                    {
                        // Display a message on the logger
                        await _Site.ConnectedDevices.Logger.SetUserMessageAsync(
                            UserMessageType.PackageDownloading,
                            string.Format(Properties.Resources.Texts_RequestingPackageN, packageNumber));
                    }
                    
                    // Stays null when the site has no data store, so the download is requested
                    // without keys.
                    uint[] keyWords = null;
                    if (_Site.HasDataStore())
                    {
                        // Checking to see if we have encryption keys stored.
                        keyWords = Conversion.KeyBytesToKeyWords(
                            App.BinaryToBytes(
                                _Site.DataStore.GetSiteProperty().EncryptionKey));
                    }

                    var siteNumber = _Site.CommonDescriptor.Identification.SiteNumber;
                    var returnInfo =
                        await _Site.ConnectedDevices.Logger.DownloadPackageFileAsync(
                            _logListener,
                            siteNumber,
                            packageNumber,
                            DownloadPackageFileMode.ToRawFolder,
                            _RawFileSearchPattern,
                            keyWords,
                            null);

                    // Item1 means the partial load could be disabled; success also needs the
                    // returned file to exist on disk.
                    var shouldDisablePartialLoad = returnInfo.Item1;
                    localPackageFilePath = returnInfo.Item2;
                    
                    if (shouldDisablePartialLoad && _FileProxy.Exists(localPackageFilePath))
                    {
                        progressCount++;
                        // Percentage of the whole requested list, for example 2 of 8 packages
                        // gives 25; the list is known to be non-empty here.
                        var progressPercentage = (decimal)progressCount / packageNumbers.Count * 100;
                        RaiseProgressChanged(progressPercentage, progressCount);
                        RaiseFinishedPackageDownload(packageNumber, localPackageFilePath);
                    }
                    else
                    {
                        // If we failed to download package update the UI with exception message.
                        var message = shouldDisablePartialLoad ?
                            Properties.Resources.Messages_PackageToteRawDataAlreadyExists : Properties.Resources.Messages_UnableToEnablePartialLoads;
                        // A failure without an exception stops the remaining packages, unlike a
                        // thrown exception, which moves on to the next one.
                        RaisePackageDownloadFailed(packageNumber, localPackageFilePath, message, null);
                        break;
                    }
                    
                    // Clear the message on the logger.
                    if (_Site.ConnectedDevices.Logger.ConnectionProtocol != ConnectionProtocol.Serial)
                    {
                        await _Site.ConnectedDevices.Logger.SetUserMessageAsync(
                            UserMessageType.PackageDownloading, string.Empty);
                    }
                }
                catch (Exception exception)
                {
                    // Update the UI with exception.
                    var message = exception.InnerException?.Message ?? exception.Message;
                    // The path may still be empty when the exception is thrown before the download
                    // returns.
                    RaisePackageDownloadFailed(packageNumber, localPackageFilePath, message, exception);

                    // If not connected there is nothing
                    //  else we can do, so stop.
                    if (!_Site.ConnectedDevices.HasLogger())
                    {
                        // Without a logger the remaining packages cannot be fetched, so the
                        // canceled event follows the failure event.
                        RaiseDownloadCanceled(packageNumber, localPackageFilePath);
                        break;
                    }
                }
                
                localPackageFilePath = null;
            }
        }

        /// <summary>
        /// Cancels downloading packages after the current package is downloaded.
        /// </summary>
        public void Cancel()
        {
            // Never reset in this class, so this instance skips every later package, including on
            // later calls.
            _Cancelled = true;
        }

        /// <summary>
        /// Throws a ProgressChanged event.
        /// </summary>
        /// <param name="progressPercentage">
        /// The amount in percentage.
        /// </param>
        protected virtual void RaiseProgressChanged(decimal progressPercentage, int progressCount)
        {
            var handler = ProgressChanged;
            handler?.Invoke(this,
                new ProgressChangedEventArgs { ProgressPercentage = progressPercentage, ProgressCount = progressCount });
        }

        /// <summary>
        /// Throws a StartingToDownloadPackage event.
        /// </summary>
        /// <param name="packageNumber">
        /// The package number.
        /// </param>
        protected virtual void RaiseStartingToDownloadPackage(int packageNumber)
        {
            var handler = StartingPackageDownload;
            var arg = new PackageDownloadEventArgs { PackageNumber = packageNumber };
            handler?.Invoke(this, arg);
        }

        /// <summary>
        /// Throws a FinishedPackageDownload event.
        /// </summary>
        /// <param name="packageNumber">
        /// The package number.
        /// </param>
        /// <param name="filePath">
        /// The package file path.
        /// </param>
        protected virtual void RaiseFinishedPackageDownload(int packageNumber, string filePath)
        {
            var handler = FinishedPackageDownload;
            var arg = new PackageDownloadEventArgs { PackageNumber = packageNumber, FilePath = filePath };
            handler?.Invoke(this, arg);
        }

        /// <summary>
        /// Throws a DownloadCanceled event.
        /// </summary>
        /// <param name="packageNumber">
        /// The package number.
        /// </param>
        /// <param name="filePath">
        /// The package file path.
        /// </param>
        protected virtual void RaiseDownloadCanceled(int packageNumber, string filePath)
        {
            var handler = DownloadCanceled;
            var arg = new PackageDownloadEventArgs
                { PackageNumber = packageNumber, FilePath = filePath };
            handler?.Invoke(this, arg);
        }

        /// <summary>
        /// Throws a PackageDownloadFailed event.
        /// </summary>
        /// <param name="packageNumber">
        /// The package number.
        /// </param>
        /// <param name="filePath">
        /// The package file path.
        /// </param>
        /// <param name="message">
        /// Error message.
        /// </param>
        /// <param name="exception">
        /// This exception.
        /// </param>
        protected virtual void RaisePackageDownloadFailed(
            int packageNumber, string filePath, string message, Exception exception)
        {
            var handler = PackageDownloadFailed;
            var arg = new PackageDownloadFailedEventArgs
                {
                    PackageNumber = packageNumber,
                    FilePath = filePath,
                    Message = message,
                    Exception = exception
                };
            handler?.Invoke(this, arg);
        }
    }
}
