using System.Net.Sockets;

namespace Belmeto.Common.Network
{
    /// <summary>
    /// Wraps a Socket behind ISocketAdapter; GetWrappedSocket hands the socket back.
    /// </summary>
    public class SocketAdapter : ISocketAdapter
    {
        private readonly Socket _socket;

        public SocketAdapter(Socket socket)
        {
            _socket = socket;
        }

        public Socket GetWrappedSocket()
        {
            return _socket;
        }
    }
}
