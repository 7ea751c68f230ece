/*
 * Exception for a wrong response; it passes the message and command code to GppiException.
 */
namespace Belmeto.Logger.Communication.SymphoniePro
{
	public class WrongResponseException : GppiException
	{
		public WrongResponseException(string message, ushort command) : base(message, command)
		{
		}
	}
}
