using System;

namespace Belmeto.SymProCommon.Interfaces
{
    /// <summary>
    /// Defines an interface for events that inform subscribers that a process to import files has either started or stopped.
    /// </summary>
    public interface IImportFileTracking
    {
        /// <summary>
        /// Occurs when the import has been started.
        /// </summary>
        event EventHandler ImportStarted;

        /// <summary>
        /// Occurs when the import has been stopped.
        /// </summary>
        event EventHandler ImportStopped;

        /// <summary>
        /// Raises the import started event.
        /// </summary>
        void OnImportStarted();

        /// <summary>
        /// Raises the import stopped event.
        /// </summary>
        void OnImportStopped();
    }
}
