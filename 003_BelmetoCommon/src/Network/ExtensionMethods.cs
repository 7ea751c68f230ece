using System;
using System.Net.Sockets;

namespace Belmeto.Common.Network
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Starts an asynchronous send and returns at once; bytes may still be in flight when the
        /// caller continues.
        /// </summary>
        public static void SendBytes(this Socket socket, byte[] bytes)
        {
            socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, SendCallback, socket);

        }
        /// <summary>
        /// Frames the payload with a two-byte length header ahead of the data, in the machine's
        /// byte order (little-endian on x86/x64). Payloads over 65535 bytes wrap in the cast: 65537
        /// bytes gives a header of 1 and a 3-byte buffer, so only the first byte is sent.
        /// </summary>
        public static void SendBytesIncludeLength(this Socket socket, byte[] bytes)
        {
            var length = (ushort)bytes.Length;
            var lengthInLittleEndian = new byte[length + 2];
            bytes.CopyTo(lengthInLittleEndian, 2);
            // The argument is a ushort, so GetBytes returns exactly two bytes, filling the slots
            // left free by the copy at offset 2.
            BitConverter.GetBytes(length).CopyTo(lengthInLittleEndian, 0);
            socket.BeginSend(lengthInLittleEndian, 0, lengthInLittleEndian.Length, SocketFlags.None, SendCallback, socket);
        }
        /// <summary>
        /// A send error from EndSend is caught here, on the completion thread, so a dropped
        /// connection does not end the process; the caller of SendBytes never sees it.
        /// </summary>
        private static void SendCallback(IAsyncResult asyncResult)
        {
            var handler = (Socket)asyncResult.AsyncState;
            try
            {
                handler.EndSend(asyncResult);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
