/*
 * Declares asynchronous retrieval of logger packages by number, with events for progress, each
 * package's start and finish, cancellation and failure, plus a synchronous Cancel method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro
{
    public interface IPackageDownloader
    {
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        event EventHandler<PackageDownloadEventArgs> StartingPackageDownload;

        event EventHandler<PackageDownloadEventArgs> FinishedPackageDownload;

        event EventHandler<PackageDownloadEventArgs> DownloadCanceled;

        event EventHandler<PackageDownloadFailedEventArgs> PackageDownloadFailed;

        Task RetrieveAsync(List<int> packageNumbers);

        void Cancel();
    }
}
