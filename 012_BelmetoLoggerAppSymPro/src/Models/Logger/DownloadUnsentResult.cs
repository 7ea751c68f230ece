using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    /// <summary>
    /// Represents the result of the DownloadUnsent method. It contains a collection 
    /// of the actual files that were downloaded, and an ErrorMessage whose value indicates
    /// whether an error occurred during the process.
    /// </summary>
    public class DownloadUnsentResult
    {
        private int _UnsentFileCount;
        private int _SkippedFileCount;
        private List<string> _DownloadedFiles;
        private string _ErrorMessage;
        private Exception _Exception;

        /// <summary>
        /// Initializes a new instance of the DownloadUnsentResult class.
        /// </summary>
        public DownloadUnsentResult()
        {
            // UnsentFileCount ends up at 0 here, and SkippedFileCount keeps its default of 0.
            UnsentFileCount = -1;
            UnsentFileCount = 0;
            DownloadedFiles = new List<string>();
            ErrorMessage = String.Empty;
            // With an empty message and no exception, Error reads false on a freshly built result.
            Exception = null;
        }

        /// <summary>
        /// Gets or sets the count of unsent packages expected on the logger.
        /// </summary>
        public int UnsentFileCount
        {
            get { return _UnsentFileCount; }
            set { _UnsentFileCount = value; }
        }

        /// <summary>
        /// Gets or sets the count of packages that were skipped and not downloaded because 
        /// they had no data and/or were the wrong type.
        /// </summary>
        public int SkippedFileCount
        {
            get { return _SkippedFileCount; }
            set { _SkippedFileCount = value; }
        }

        /// <summary>
        /// Gets or sets a collection of the files that were downloaded
        /// from the logger.
        /// </summary>
        public List<string> DownloadedFiles
        {
            get { return _DownloadedFiles; }
            set { _DownloadedFiles = value; }
        }

        /// <summary>
        /// Gets or sets the error message. If this is not an empty string, and error has occurred.
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Gets or sets an excetion that may have occurred in order to stay silent in several methods.
        /// </summary>
        public Exception Exception
        {
            get { return _Exception; }
            set { _Exception = value; }
        }

        /// <summary>
        /// Gets a value indicating whether an error occurred.
        /// Can be reset by setting ErrorMessage to empty string.
        /// </summary>
        public bool Error
        {
            // Both conditions must be cleared to reset Error: an empty ErrorMessage alone is not
            // enough while Exception is still set. A null ErrorMessage also counts as an error,
            // because null differs from String.Empty.
            get { return (ErrorMessage != String.Empty || Exception != null); }
        }

        /// <summary>
        /// Gets the count of unsent packages less the skipped packages, or 0 if no
        /// unsent packages are expected.
        /// </summary>
        public int UnsentSubtractSkipped
        {
            get
            {
                // A count of zero or below yields 0. A positive count is not clamped, so skips
                // above the unsent count give a negative result, for example 3 unsent and 5
                // skipped gives -2.
                if (this.UnsentFileCount > 0)
                {
                    return this.UnsentFileCount - this.SkippedFileCount;
                }
                return 0;               
            }
        }
    }
}
