/*
 * Carries the details of a failed package download to event handlers: which package it was, its
 * file path, a message and the exception that caused it.
 */
using System;

namespace Belmeto.LoggerApp.SymPro
{
    public class PackageDownloadFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Message and FilePath start empty rather than null, so handlers can read them directly,
        /// while Exception stays null until the raiser assigns it.
        /// </summary>
        public PackageDownloadFailedEventArgs()
        {
            Message = String.Empty;
            FilePath = String.Empty;
        }

        private int packageNumber_int32;
        public int PackageNumber
        {
            get { return packageNumber_int32; }
            set { packageNumber_int32 = value; }
        }

        private string message_string;
        public string Message
        {
            get { return message_string; }
            set { message_string = value; }
        }

        private string filePath_string;
        public string FilePath
        {
            get { return filePath_string; }
            set { filePath_string = value; }
        }

        private Exception exception;
        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }
    }
}
