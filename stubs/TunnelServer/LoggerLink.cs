// Stand-in for the tunnel server's link to a logger: reaches the logger stand-in over TCP on
// 127.0.0.1 the way stubs/BELMETOCom does (request: op byte, u32 big-endian length, data;
// reply: u32 big-endian status, u32 big-endian length, data), opens the logger by device name
// and passes raw GPPI frames (8-byte header + payload) to it.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Belmeto.SymProCommon;

namespace Belmeto.Stubs.TunnelServer
{
    public sealed class LoggerLink : IDisposable
    {
        private const byte OpOpen = 1, OpRaw = 2;

        /// <summary>GPPI command that answers the 56-byte equipment record (XTEA, zero key).</summary>
        public const ushort RequestEquipmentInfo = 465;

        private const byte RouteLogger = 2;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _lock = new object();

        public LoggerLink(int port, string deviceName)
        {
            _client = new TcpClient("127.0.0.1", port) { NoDelay = true };
            _stream = _client.GetStream();
            uint status;
            Exchange(OpOpen, Encoding.UTF8.GetBytes(deviceName), out status);
            if (status != 0)
                throw new IOException("Logger stand-in refused to open " + deviceName + ": status " + status);
        }

        /// <summary>Sends one frame; returns the reply frame and the logger's status.</summary>
        public byte[] Execute(byte[] frame, out uint status)
        {
            return Exchange(OpRaw, frame, out status);
        }

        /// <summary>
        /// Builds the frame for a command: payload length and command big-endian, route in byte 7.
        /// </summary>
        public static byte[] BuildFrame(ushort command, byte route, byte[] payload, int payloadLength)
        {
            var frame = new byte[8 + payloadLength];
            frame[0] = (byte)(payloadLength >> 8);
            frame[1] = (byte)payloadLength;
            frame[2] = (byte)(command >> 8);
            frame[3] = (byte)command;
            frame[7] = route;
            Array.Copy(payload, 0, frame, 8, Math.Min(payload.Length, payloadLength));
            return frame;
        }

        /// <summary>
        /// Asks the logger for its equipment record and fills a LoggerInfo from it, field offsets
        /// as 005's DeviceInfoData and ConnectedEquipmentInfoMapper give them.
        /// </summary>
        public Belmeto.SymProCommon.Tunnel.LoggerInfo ReadLoggerInfo(string deviceName)
        {
            uint status;
            var reply = Execute(BuildFrame(RequestEquipmentInfo, RouteLogger, new byte[0], 0), out status);
            if (status != 0 || reply.Length < 8 + 56)
                throw new IOException("Logger stand-in gave no equipment record: status " + status);
            var data = new byte[56];
            Array.Copy(reply, 8, data, 0, 56);
            XTEA.DecryptTea(data, new uint[4]);
            byte flags = data[49];
            return new Belmeto.SymProCommon.Tunnel.LoggerInfo
            {
                DeviceName = deviceName,
                SiteNumber = U32(data, 0),
                SiteDescription = Encoding.ASCII.GetString(data, 4, 20).TrimEnd('\0'),
                IPackSerialNumber = U32(data, 24),
                IPackFirmwareVersion = U32(data, 28),
                IPackModel = (ushort)((data[32] << 8) | data[33]),
                LoggerSerialNumber = U32(data, 36),
                LoggerFirmwareVersion = U32(data, 40),
                LoggerModel = (ushort)((data[44] << 8) | data[45]),
                PinRequired = (flags & 0x80) != 0,
                SdCardInserted = (flags & 0x40) != 0,
                UserPresent = (flags & 0x10) != 0,
                AttemptsRemaining = data[50],
                LockoutDays = data[51],
                MainBatteryVoltage = data[54] / 10.0
            };
        }

        public void Dispose()
        {
            _client.Close();
        }

        private static uint U32(byte[] data, int offset)
        {
            return (uint)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]);
        }

        private byte[] Exchange(byte op, byte[] data, out uint status)
        {
            lock (_lock)
            {
                var request = new byte[5 + data.Length];
                request[0] = op;
                WriteU32(request, 1, (uint)data.Length);
                data.CopyTo(request, 5);
                _stream.Write(request, 0, request.Length);

                var head = ReadExactly(8);
                status = U32(head, 0);
                return ReadExactly((int)U32(head, 4));
            }
        }

        private static void WriteU32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException("Logger stand-in closed the connection");
                read += n;
            }

            return buffer;
        }
    }
}
