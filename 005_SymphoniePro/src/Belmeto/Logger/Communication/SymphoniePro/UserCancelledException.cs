/*
 * Exception type that signals the user cancelled the operation.
 */
namespace Belmeto.Logger.Communication.SymphoniePro
{
    public class UserCancelledException : GppiException
    {
        public UserCancelledException()
        {
        }
    }
}
