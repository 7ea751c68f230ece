using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// One GPPI frame: an 8-byte header (payload length, command, status, reserved, route) and the
    /// payload. All header words are big-endian. A reply carries the request command + 0x8000.
    /// </summary>
    public class GPPIFlit
    {
        /// <summary>Bytes before the payload.</summary>
        public const int HeaderSize = 8;

        /// <summary>
        /// Largest payload a frame carries. ToSymBytes hands out at least HeaderSize + this many
        /// bytes, because the device library writes the reply into the same buffer.
        /// </summary>
        public const int MaxPayloadSize = 1500;

        public ushort Command;
        public byte[] Payload;

        public GPPIFlit(ushort command, byte[] payload)
        {
            Command = command;
            Payload = payload ?? new byte[0];
        }

        /// <summary>
        /// The frame for the device library: length (bytes 0-1), command (2-3), status 0 (4-5),
        /// reserved (6), route (7), payload from byte 8, in a buffer large enough for a reply.
        /// </summary>
        public byte[] ToSymBytes(byte route)
        {
            var bytes = new byte[Math.Max(HeaderSize + MaxPayloadSize, HeaderSize + Payload.Length)];
            Conversion.UShortToBytes((ushort)Payload.Length).CopyTo(bytes, 0);
            Conversion.UShortToBytes(Command).CopyTo(bytes, 2);
            bytes[7] = route;
            Array.Copy(Payload, 0, bytes, HeaderSize, Payload.Length);
            return bytes;
        }

        public static GPPIFlit FromBytes(byte[] bytes)
        {
            return FromBytes(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads one frame from bytes[start..start+count); null when the header or the payload it
        /// announces does not fit.
        /// </summary>
        public static GPPIFlit FromBytes(byte[] bytes, int start, int count)
        {
            if (bytes == null || count < HeaderSize)
                return null;

            int length = Conversion.TwoByteToUShort(bytes, start);
            if (HeaderSize + length > count)
                return null;

            var payload = new byte[length];
            Array.Copy(bytes, start + HeaderSize, payload, 0, length);
            return new GPPIFlit(Conversion.TwoByteToUShort(bytes, start + 2), payload);
        }

        public override string ToString()
        {
            return Constants.FlitCommands.GetName(Command) + " [" + Payload.Length + "]";
        }
    }
}
