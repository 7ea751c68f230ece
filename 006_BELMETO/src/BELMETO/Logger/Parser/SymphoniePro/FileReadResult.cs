/*
 * Holds everything one read of a file produces: the raw and decrypted bytes, the parsed root
 * package and its spec byte, the file header, and flags and message lists for what went wrong. A
 * reader fills it in, and other code, such as ModifyRld's site-number change, reads and mutates it
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class FileReadResult : IFileReadResult
    {
        /// <summary>
        /// Every flag starts false and every data member null, but the lists start empty, so
        /// callers can append errors, warnings, logs and duplicate messages without null checks.
        /// </summary>
        public FileReadResult()
        {
            RawBytes = null;
            DecryptedBytes = null;
            RootPackage = null;
            RootPackageSpec = null;
            Header = null;
            CorrectKey = false;
            Errors = new List<string>();
            Warnings = new List<string>();
            Logs = new List<string>();
            ByteMismatchError = false;
            CorruptOrInvalidRld = false;
            UnableToParseFileUpdateSw = false;
            DuplicateTimeStampMessages = new List<DuplicateDataPointMessage>();
            MissingSensorHistory = false;
            DataPointsOutOfRange = false;
        }

        public virtual byte[] RawBytes { get; set; }

        public virtual byte[] DecryptedBytes { get; set; }

        public virtual IPackage RootPackage { get; set; }

        public virtual byte? RootPackageSpec { get; set; }

        public virtual IFileHeader Header { get; set; }

        public virtual bool CorrectKey { get; set; }

        /// <summary>
        /// Errors, Warnings and Logs have no setter, so these lists are fixed at construction and
        /// only their contents change. DuplicateTimeStampMessages can be replaced outright,
        /// including with null.
        /// </summary>
        public virtual List<string> Errors { get; }

        public virtual List<string> Warnings { get; }

        public virtual List<string> Logs { get; }

        public virtual bool ByteMismatchError { get; set; }

        public virtual bool CorruptOrInvalidRld { get; set; }

        public virtual bool UnableToParseFileUpdateSw { get; set; }

        public virtual List<DuplicateDataPointMessage> DuplicateTimeStampMessages { get; set; }

        public virtual bool MissingSensorHistory { get; set; }

        public virtual bool DataPointsOutOfRange { get; set; }
    }
}
