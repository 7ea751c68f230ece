/*
 * Decodes and encodes three 16-channel flag masks (pull-up, sine versus square, and fast filter),
 * stored as three consecutive two-byte words. The byte constructor turns each word into a bool
 * array indexed by channel, and ToByte packs the arrays back into the same six-byte layout.
 */
using System;
using System.Collections;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class DigitalChannelConfig
    {
        /// <summary>
        /// Index x corresponds to bit x of the matching word.
        /// </summary>
        public bool[] PullUpEnabled;
        public bool[] SineNotSquare;
        public bool[] FastFilterEnabled;

        public DigitalChannelConfig()
        {
            PullUpEnabled = new bool[16];
            SineNotSquare = new bool[16];
            FastFilterEnabled = new bool[16];
        }

        public DigitalChannelConfig(byte[] bytes)
            : this(bytes, 0)
        {
        }

        public DigitalChannelConfig(byte[] bytes, int start)
        {
            PullUpEnabled = new bool[16];
            // GetBytes followed by BitArray numbers bits from the least significant bit of the
            // ushort on a little-endian host, so index 0 is bit 0 and index 15 is bit 15.
            var pubieBitArray = new BitArray(BitConverter.GetBytes(bytes.TwoByteToUShort(start)));
            SineNotSquare = new bool[16];
            var sinnieBitArray = new BitArray(BitConverter.GetBytes(bytes.TwoByteToUShort(start+2)));
            FastFilterEnabled = new bool[16];
            var ffilterBitArray = new BitArray(BitConverter.GetBytes(bytes.TwoByteToUShort(start+4)));

            for (var x = 0; x < 16; x++)
            {
                PullUpEnabled[x] = pubieBitArray.Get(x);
                SineNotSquare[x] = sinnieBitArray.Get(x);
                FastFilterEnabled[x] = ffilterBitArray.Get(x);
            }
        }

        public byte[] ToByte()
        {
            var bytes = new byte[6];
            // Each array must hold at most 16 entries, or its bits will not fit the two-byte
            // buffer; shorter arrays leave the upper bits zero.
            var pubieBytes = TwoByteConvert(PullUpEnabled);
            var sinnieBytes = TwoByteConvert(SineNotSquare);
            var ffilterBytes = TwoByteConvert(FastFilterEnabled);
            // Each word is written high byte first. With only PullUpEnabled[0] and [9] set, the
            // mask bytes are 0x01, 0x02, and bytes[0..1] become 0x02, 0x01.
            bytes[0] = pubieBytes[1];
            bytes[1] = pubieBytes[0];
            bytes[2] = sinnieBytes[1];
            bytes[3] = sinnieBytes[0];
            bytes[4] = ffilterBytes[1];
            bytes[5] = ffilterBytes[0];
            return bytes;
        }

        private byte[] TwoByteConvert(bool[] bits)
        {
            var bytes = new byte[2];
            var bitBits = new BitArray(bits);
            bitBits.CopyTo(bytes,0);
            return bytes;
        }
    }
}
