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
            Conversion.UShortToBytes((ushort)payloadLength).CopyTo(frame, 0);
            Conversion.UShortToBytes(command).CopyTo(frame, 2);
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
                SiteNumber = Conversion.FourByteToUInt(data, 0),
                SiteDescription = Encoding.ASCII.GetString(data, 4, 20).TrimEnd('\0'),
                IPackSerialNumber = Conversion.FourByteToUInt(data, 24),
                IPackFirmwareVersion = Conversion.FourByteToUInt(data, 28),
                IPackModel = Conversion.TwoByteToUShort(data, 32),
                LoggerSerialNumber = Conversion.FourByteToUInt(data, 36),
                LoggerFirmwareVersion = Conversion.FourByteToUInt(data, 40),
                LoggerModel = Conversion.TwoByteToUShort(data, 44),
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

        private byte[] Exchange(byte op, byte[] data, out uint status)
        {
            lock (_lock)
            {
                var request = new byte[5 + data.Length];
                request[0] = op;
                Conversion.UIntToBytes((uint)data.Length).CopyTo(request, 1);
                data.CopyTo(request, 5);
                _stream.Write(request, 0, request.Length);

                var head = new byte[8];
                _stream.ReadExactly(head);
                status = Conversion.FourByteToUInt(head, 0);
                var reply = new byte[Conversion.FourByteToUInt(head, 4)];
                _stream.ReadExactly(reply);
                return reply;
            }
        }
    }
}
