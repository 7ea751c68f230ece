namespace Belmeto.LoggerApp.SymPro.Export
{
    using System;

    /// <summary>
    /// Exception raised when a the avg mean datexh has an incorrect number of FrameItems 
    /// </summary>
    public class AveragingIntervalException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AveragingIntervalException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AveragingIntervalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AveragingIntervalException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AveragingIntervalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
