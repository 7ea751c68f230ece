namespace Belmeto.LoggerApp.SymPro.Export
{
    using System;

    /// <summary>
    /// exception raised when a file fails to export because it is inaccessible (i.e. file is open in excel)
    /// </summary>
    public class ExportFileInaccessibleException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportFileInaccessibleException"/> class.
        /// </summary>
        public ExportFileInaccessibleException()
            : base()
        {
        }
    }
}
