namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    using System;

    /// <summary>
    /// Class IniException.
    /// Implements the <see cref="System.Exception" />
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class IniException : Exception
    {
        /// <summary>
        /// The error message
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// The error details
        /// </summary>
        private string errorDetails;

        /// <summary>
        /// Initializes a new instance of the <see cref="IniException"/> class.
        /// </summary>
        public IniException()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get => this.errorMessage; set => this.errorMessage = value; }

        /// <summary>
        /// Gets or sets the error details.
        /// </summary>
        /// <value>The error details.</value>
        public string ErrorDetails { get => this.errorDetails; set => this.errorDetails = value; }
    }
}
