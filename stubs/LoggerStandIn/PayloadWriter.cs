// Part of the logger stand-in: builds reply payloads field by field, big-endian, Pack = 1, the
// way the program's StructSerializer reads them.
using System.Collections.Generic;
using System.Text;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed class PayloadWriter
    {
        private readonly List<byte> _bytes = new List<byte>();

        public PayloadWriter U8(byte v)
        {
            _bytes.Add(v);
            return this;
        }

        public PayloadWriter U16(ushort v)
        {
            _bytes.Add((byte)(v >> 8));
            _bytes.Add((byte)v);
            return this;
        }

        public PayloadWriter U32(uint v)
        {
            _bytes.Add((byte)(v >> 24));
            _bytes.Add((byte)(v >> 16));
            _bytes.Add((byte)(v >> 8));
            _bytes.Add((byte)v);
            return this;
        }

        public PayloadWriter I16(short v) => U16((ushort)v);

        public PayloadWriter I32(int v) => U32((uint)v);

        /// <summary>Fixed-length ASCII, null-padded (cut to size).</summary>
        public PayloadWriter Text(string text, int size)
        {
            var bytes = Encoding.ASCII.GetBytes(text ?? string.Empty);
            for (int i = 0; i < size; i++)
                _bytes.Add(i < bytes.Length ? bytes[i] : (byte)0);
            return this;
        }

        public PayloadWriter Bytes(byte[] data)
        {
            _bytes.AddRange(data);
            return this;
        }

        public PayloadWriter Zeros(int count)
        {
            for (int i = 0; i < count; i++)
                _bytes.Add(0);
            return this;
        }

        public byte[] ToArray() => _bytes.ToArray();
    }
}
