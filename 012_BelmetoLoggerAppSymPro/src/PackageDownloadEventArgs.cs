/*
 * Carries a downloaded package's number and local file path to event handlers, with FilePath
 * starting empty rather than null.
 */
using System;

namespace Belmeto.LoggerApp.SymPro
{
    public class PackageDownloadEventArgs : EventArgs
    {
        public PackageDownloadEventArgs()
        {
            FilePath = String.Empty;
        }

        private int packageNumber_int32;
        public int PackageNumber
        {
            get { return packageNumber_int32; }
            set { packageNumber_int32 = value; }
        }

        private string filePath_string;
        public string FilePath
        {
            get { return filePath_string; }
            set { filePath_string = value; }
        }
    }
}
