// Part of the logger stand-in: the logger itself. Execute takes one GPPI request frame and gives
// the reply frame and status, computed from LoggerState (see LoggerDevice.Commands.cs).
//
// Frame: bytes 0-1 payload length (big-endian), 2-3 command, 4-5 status (reply), 6 reserved,
// 7 route (1 iPack, 2 logger, 3 both), then the payload. Reply command = request + 0x8000.
using System;
using System.Collections.Generic;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        public const uint UnknownCommand = 20035;
        public const uint AuthenticationFailed = 20372;
        public const uint PinNotRequired = 20552;
        public const uint NotConnected = 32009;

        public const int HeaderSize = 8;
        public const int MaxPayload = 1494;

        private readonly object _lock = new object();
        private readonly Dictionary<ushort, Func<Request, byte[]>> _handlers = new Dictionary<ushort, Func<Request, byte[]>>();

        public LoggerDevice(LoggerState state)
        {
            State = state;
            PackageSource = (number, time) => PackageWriter.Write(State, number, time);
            RegisterCommands();
        }

        public LoggerState State { get; }

        public sealed class Request
        {
            public ushort Command;
            public byte Route;
            public byte[] Payload;
            public LoggerConnection Connection;
        }

        /// <summary>A status the logger answers with instead of a reply payload.</summary>
        public sealed class StatusException : Exception
        {
            public StatusException(uint status)
            {
                Status = status;
            }

            public uint Status { get; }
        }

        /// <summary>Opens a connection by device name ("USB#1"); another name opens an outgoing one.</summary>
        public LoggerConnection Open(string deviceName, out uint status)
        {
            lock (_lock)
            {
                status = 0;
                var connection = new LoggerConnection { Opened = DateTime.UtcNow };
                int hash = deviceName.IndexOf('#');
                uint id;
                if (hash > 0 && uint.TryParse(deviceName.Substring(hash + 1), out id))
                {
                    var listed = State.Connections.Find(c => c.Value == id);
                    if (listed.Value != id)
                    {
                        status = NotConnected;
                        return null;
                    }

                    connection.Protocol = listed.Key;
                }
                else
                {
                    // An outgoing TCP connection to a destination: the logger answers on it and it
                    // is listed from now on.
                    connection.Protocol = 4;
                    State.Connections.Add(new KeyValuePair<byte, uint>(connection.Protocol, 100 + (uint)State.Connections.Count));
                }

                return connection;
            }
        }

        /// <summary>protocol (1 byte) + id (u32 big-endian) per listed connection.</summary>
        public byte[] ConnectionList()
        {
            lock (_lock)
            {
                var w = new PayloadWriter();
                foreach (var c in State.Connections)
                    w.U8(c.Key).U32(c.Value);
                return w.ToArray();
            }
        }

        /// <summary>One request frame in, the reply frame out (empty with a nonzero status).</summary>
        public byte[] Execute(LoggerConnection connection, byte[] frame, out uint status)
        {
            status = 0;
            if (frame.Length < HeaderSize)
            {
                status = UnknownCommand;
                return new byte[0];
            }

            int length = Math.Min(BigEndian.ReadUInt16(frame, 0), frame.Length - HeaderSize);
            var request = new Request
            {
                Command = BigEndian.ReadUInt16(frame, 2),
                Route = frame[7],
                Payload = new byte[length],
                Connection = connection
            };
            Array.Copy(frame, HeaderSize, request.Payload, 0, length);

            byte[] payload;
            lock (_lock)
            {
                if (connection != null)
                    connection.Received += (uint)frame.Length;
                Func<Request, byte[]> handler;
                try
                {
                    if (!_handlers.TryGetValue(request.Command, out handler) || State.UnsupportedCommands.Contains(request.Command))
                        throw new StatusException(UnknownCommand);
                    payload = handler(request) ?? new byte[0];
                }
                catch (StatusException e)
                {
                    status = e.Status;
                    payload = new byte[0];
                }
            }

            var reply = new byte[HeaderSize + payload.Length];
            BigEndian.WriteUInt16(reply, 0, (ushort)payload.Length);
            BigEndian.WriteUInt16(reply, 2, ReplyCommand(request));
            BigEndian.WriteUInt16(reply, 4, (ushort)status);
            reply[7] = request.Route;
            payload.CopyTo(reply, HeaderSize);
            if (connection != null)
                connection.Sent += (uint)reply.Length;
            return reply;
        }

        /// <summary>The command a reply carries: the request's with bit 15 set.</summary>
        private ushort ReplyCommand(Request request)
        {
            if (State.MisreplyCommand.HasValue)
                return State.MisreplyCommand.Value;
            return (ushort)(request.Command + 0x8000);
        }

        private void On(ushort command, Func<Request, byte[]> handler)
        {
            _handlers[command] = handler;
        }

        private static StatusException Fail(uint status)
        {
            return new StatusException(status);
        }
    }

    public sealed class LoggerConnection
    {
        public byte Protocol;
        public DateTime Opened;
        public uint Sent;
        public uint Received;
        /// <summary>Answer words the logger expects after its challenge (null: none pending).</summary>
        public uint[] ExpectedAnswer;
        /// <summary>Whether the PIN challenge was passed on this connection.</summary>
        public bool Unlocked;
    }
}
