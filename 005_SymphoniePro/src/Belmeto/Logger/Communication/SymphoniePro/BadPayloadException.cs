/*
 * Declares an exception type that passes its message and command code to GppiException.
 */
namespace Belmeto.Logger.Communication.SymphoniePro
{
  using System;
  using Belmeto.Logger.Communication.SymphoniePro.Constants;

  public class BadPayloadException : GppiException
  {
    public BadPayloadException(string message, ushort command)
      : base(message, command)
    {
    }

    /// <summary>
    /// Also keeps an underlying exception as the inner cause.
    /// </summary>
    public BadPayloadException(string message, ushort command, Exception inner)
      : base(message, command, inner)
    {
    }
  }
}
