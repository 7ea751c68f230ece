/*
 * Event data for an import problem: an error type and two text parameters whose meaning depends on
 * that type. Constructors that take fewer parameters fill the rest with empty strings.
 */
using System;

namespace Belmeto.SymProCommon.Structures
{
    public class ImportErrorEventArgs : EventArgs
    {
        public ImportErrorType ImportError;
        public string Param1;
        public string Param2;

        public ImportErrorEventArgs(ImportErrorType importError)
        {
            ImportError = importError;
            Param1 = string.Empty;
            Param2 = string.Empty;
        }

        /// <summary>
        /// Always reports DuplicateDataPoint; the "u" format turns the timestamp into sortable text
        /// ending in Z without converting it to UTC first.
        /// </summary>
        public ImportErrorEventArgs(string duplicateDataPointType, DateTime duplicateTimeStamp)
        {
            ImportError = ImportErrorType.DuplicateDataPoint;
            Param1 = duplicateDataPointType;
            Param2 = duplicateTimeStamp.ToString("u");
        }

        public ImportErrorEventArgs(ImportErrorType importError, string param1)
        {
            ImportError = importError;
            Param1 = param1;
            Param2 = string.Empty;
        }

        public ImportErrorEventArgs(ImportErrorType importError, string param1, string param2)
        {
            ImportError = importError;
            Param1 = param1;
            Param2 = param2;
        }
    }
}
