using System;

namespace Belmeto.Tunnel.Client
{
    /// <summary>
    /// Carries the device name of a refused use request and the server's message for it.
    /// </summary>
    public class RequestInUseErrorEventArgs : EventArgs
    {
        public string DeviceName;
        public string Message;
    }
}
