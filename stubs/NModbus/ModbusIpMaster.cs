// Stand-in for NModbus's Modbus TCP master (Modbus.Device.ModbusIpMaster), which is not served:
// the members 019 calls, written from the public Modbus TCP protocol. ReadInputRegisters sends
// function 4 (read input registers) over the TcpClient's socket behind an MBAP header and reads
// the reply; an exception reply becomes a SlaveException.
using System.IO;
using System.Net.Sockets;

namespace Modbus.Device
{
    public class ModbusIpMaster
    {
        private const byte ReadInputRegistersFunction = 4;
        /// <summary>Unit id of a server reached by its IP address alone.</summary>
        private const byte UnitId = 0xFF;

        private readonly TcpClient _client;
        private ushort _transactionId;

        private ModbusIpMaster(TcpClient client)
        {
            _client = client;
        }

        /// <summary>The client may still be connecting: its stream is taken at each read.</summary>
        public static ModbusIpMaster CreateIp(TcpClient tcpClient)
        {
            return new ModbusIpMaster(tcpClient);
        }

        public ushort[] ReadInputRegisters(ushort startAddress, ushort numberOfPoints)
        {
            var stream = _client.GetStream();
            ushort id = ++_transactionId;
            // MBAP header (transaction id, protocol 0, length of what follows, unit id), then the
            // request: function, start address, count; all big-endian.
            byte[] request = { (byte)(id >> 8), (byte)id, 0, 0, 0, 6, UnitId, ReadInputRegistersFunction,
                (byte)(startAddress >> 8), (byte)startAddress, (byte)(numberOfPoints >> 8), (byte)numberOfPoints };
            stream.Write(request, 0, request.Length);

            var header = new byte[7];
            stream.ReadExactly(header);
            var reply = new byte[((header[4] << 8) | header[5]) - 1];
            stream.ReadExactly(reply);
            if (((header[0] << 8) | header[1]) != id)
                throw new IOException("Modbus reply to another transaction");
            // An exception reply: the function with its high bit set, then the exception code.
            if (reply[0] == (ReadInputRegistersFunction | 0x80))
                throw new SlaveException(reply[0], reply[1]);
            if (reply[0] != ReadInputRegistersFunction || reply[1] != 2 * numberOfPoints)
                throw new IOException("Unexpected Modbus reply");

            var registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                registers[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
            return registers;
        }
    }
}
