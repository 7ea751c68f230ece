using System.IO;

namespace Belmeto.Common.Network
{
    public interface ITcpClientAdapter
    {
        void Connect(string hostname, int port);

        Stream GetStream();

        void Close();

        int ReceiveTimeout { get; set; }
    }
}
