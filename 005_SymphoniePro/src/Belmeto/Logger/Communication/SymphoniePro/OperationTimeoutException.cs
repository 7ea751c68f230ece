namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// the OperationTimeoutException is the exception indicating that a command operation timeout has occured.
    /// </summary>
    public class OperationTimeoutException : GppiException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OperationTimeoutException()
        {
        }
    }
}
