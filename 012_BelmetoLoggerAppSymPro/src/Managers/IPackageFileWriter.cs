using System;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    /// <summary>
    /// One-Stop shop for writing downloaded package files (obtained from the downloader via GetPackage)
    /// to various pre-configured locations.
    /// </summary>
    public interface IPackageFileWriter
    {
        /// <summary>
        /// Writes the package, generates a header file and tracks the action based upon the configuration.
        /// </summary>
        /// <param name="downloadMode">Operation state, the Location Determination algorithm.</param>
        /// <param name="rawFileSearch">inclusion listing to find raw files.</param>
        /// <param name="packageBytes">package streamed from logger.</param>
        /// <param name="timeZoneOffset">timezone active on the logger.</param>
        /// <returns></returns>
        Tuple<bool, string, byte[]> Save(DownloadPackageFileMode downloadMode, string rawFileSearch, byte[] packageBytes, double timeZoneOffset);

        /// <summary>
        /// Quarantines the specified byte[] backup and generated header.
        /// </summary>
        /// <param name="downloadMode"></param>
        /// <param name="rawFileSearch">inclusion listing to find raw files.</param>
        /// <param name="packageBytes">package streamed from logger.</param>
        /// <param name="timeZoneOffset">timezone active on the logger.</param>
        void Quarantine(DownloadPackageFileMode downloadMode, string rawFileSearch, byte[] packageBytes, double timeZoneOffset);

    }

    /// <summary>
    /// Location method. Used to determine the file path and config of the downloaded package.
    /// </summary>
    public enum DownloadPackageFileMode
    {
        /// <summary>
        /// Used for communications handshakes.
        /// </summary>
        HeaderOnlyDontSave,

        /// <summary>
        /// User intiaited, raw folder only.
        /// </summary>
        ToRawFolder,

        /// <summary>
        /// Logger initiated, will go to the raw folder.
        /// </summary>
        ToRawFolderForAutomatedActions,

        /// <summary>
        /// Logger initiated, but will go to the automated import folder instead.
        /// </summary>
        ToAutomatedImportFolder,
    }
}
