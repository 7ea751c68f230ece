using System;
using System.Collections.Generic;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    /// <summary>
    /// Outcome of reading one file: raw and decrypted bytes, the parsed tree, and status flags.
    /// </summary>
    public interface IFileReadResult
    {
        byte[] RawBytes { get; set; }       //Bytes read in

        byte[] DecryptedBytes { get; set; } //Decrypted bytes

        IPackage RootPackage { get; set; }  //The root package parsed

        /// <summary>
        /// Null when no spec version was gathered.
        /// </summary>
        Byte? RootPackageSpec { get; set; } //The gathered spec version

        IFileHeader Header { get; set; }    //The Header parsed from the file

        bool CorrectKey { get; set; }       //bool demonstrating whether the key was correct

        List<String> Errors { get; }        // Errors generated from parsing the file

        List<String> Warnings { get; }      // Warnings generated from parsing file

        List<String> Logs { get; }

        bool ByteMismatchError { get; set; }

        bool CorruptOrInvalidRld { get; set; }      // Demonstrates a corrupt file or invalid rld

        bool UnableToParseFileUpdateSw { get; set; }

        List<DuplicateDataPointMessage> DuplicateTimeStampMessages { get; set; }

        bool MissingSensorHistory { get; set; }     // The sensor history is missing in this file.

        bool DataPointsOutOfRange { get; set; }
    }
}
