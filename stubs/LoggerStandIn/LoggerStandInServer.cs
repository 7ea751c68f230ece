// Stand-in for a data logger with an iPack, as the device library reaches it: a TCP server on
// 127.0.0.1 speaking the small protocol of stubs/BELMETOCom/BELMETOCom.c.
//   request: op (1 byte), length (u32 big-endian), data
//   reply:   status (u32 big-endian), length (u32 big-endian), data
// One logger (LoggerDevice) answers every connection; each connection is one open handle.
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed class LoggerStandInServer : StandInTcpServer
    {
        /// <summary>Environment variable the device library reads the port from.</summary>
        public const string PortVariable = "BELMETO_LOGGER_PORT";

        private const byte OpOpen = 1, OpRaw = 2, OpEquipInfo = 3, OpStats = 4, OpUserMessage = 5,
            OpClearCache = 6, OpClose = 7, OpDisconnect = 8, OpList = 9;

        public LoggerStandInServer()
            : this(new LoggerDevice(new LoggerState()))
        {
        }

        public LoggerStandInServer(LoggerDevice device)
            : base("LoggerStandIn")
        {
            Device = device;
        }

        public LoggerDevice Device { get; }

        /// <summary>
        /// Sets BELMETO_LOGGER_PORT to this server's port for the managed side and for native
        /// code in this process (on Linux .NET keeps its own copy of the environment, so the
        /// device library's getenv needs setenv).
        /// </summary>
        public void SetPortVariable()
        {
            string value = Port.ToString();
            Environment.SetEnvironmentVariable(PortVariable, value);
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                setenv(PortVariable, value, 1);
        }

        [DllImport("libc", CharSet = CharSet.Ansi)]
        private static extern int setenv(string name, string value, int overwrite);

        protected override void Serve(NetworkStream stream)
        {
            LoggerConnection connection = null;
            var head = new byte[5];
            while (Running)
            {
                stream.ReadExactly(head);
                byte op = head[0];
                var data = new byte[BigEndian.ReadUInt32(head, 1)];
                stream.ReadExactly(data);

                uint status = 0;
                byte[] reply = new byte[0];
                switch (op)
                {
                    case OpOpen:
                        connection = Device.Open(Encoding.UTF8.GetString(data), out status);
                        break;
                    case OpRaw:
                        reply = connection == null ? new byte[0] : Device.Execute(connection, data, out status);
                        if (connection == null)
                            status = LoggerDevice.NotConnected;
                        break;
                    case OpEquipInfo:
                        reply = Device.NativeEquipmentInfo(connection);
                        break;
                    case OpStats:
                        reply = Device.NativeConnectionStatistics(connection);
                        break;
                    case OpUserMessage:
                        Device.State.UserMessageType = data.Length > 0 ? data[0] : (byte)0;
                        Device.State.UserMessage = Encoding.UTF8.GetString(data, Math.Min(2, data.Length), Math.Max(0, data.Length - 2));
                        break;
                    case OpClearCache:
                        break;
                    case OpClose:
                    case OpDisconnect:
                        connection = null;
                        break;
                    case OpList:
                        reply = Device.ConnectionList();
                        break;
                    default:
                        status = LoggerDevice.UnknownCommand;
                        break;
                }

                var answer = new byte[8 + reply.Length];
                BigEndian.WriteUInt32(answer, 0, status);
                BigEndian.WriteUInt32(answer, 4, (uint)reply.Length);
                reply.CopyTo(answer, 8);
                stream.Write(answer, 0, answer.Length);
            }
        }
    }
}
