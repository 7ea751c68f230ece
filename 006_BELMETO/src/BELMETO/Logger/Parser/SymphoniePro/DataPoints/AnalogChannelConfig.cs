/*
 * Holds one analog channel's excitation mode and value, packed into a single byte. The parse
 * constructor unpacks the byte and ToByte packs it back.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    using System;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Enums;

    [Serializable]
    public class AnalogChannelConfig
    {
        public SVChannelExcitationMode ExcMode;
        public SVChannelExcitation ExcValue;

        public AnalogChannelConfig()
        {
            
        }

        public AnalogChannelConfig(byte[] bytes) : this(bytes,0)
        {
            
        }

        /// <summary>
        /// Mode is three bits from position 0 and value is four bits from position 3 of the byte at
        /// start, as BitPackToUInt numbers them.
        /// </summary>
        public AnalogChannelConfig(byte[] bytes, int start)
        {
            ExcMode = (SVChannelExcitationMode)(int)Conversion.BitPackToUInt(bytes, start, 0, 3);
            ExcValue = (SVChannelExcitation)(int)Conversion.BitPackToUInt(bytes, start, 3, 4);
        }

        /// <summary>
        /// One byte per channel, so channel i is read from start + i; count 0 returns an empty
        /// array.
        /// </summary>
        public static AnalogChannelConfig[] ConvertBytesToSVAnaChConfig(Byte[] bytes, int start, int count)
        {
            AnalogChannelConfig[] svanaChConfigs = new AnalogChannelConfig[count];
            for (int i = 0; i < count; i++)
            {
                svanaChConfigs[i] = new AnalogChannelConfig(bytes,start+i);
            }
            return svanaChConfigs;
        }
        /// <summary>
        /// BitArray.CopyTo maps index 0 to the least significant bit. So the low three bits of
        /// ExcMode go to bits 7..5, the low four bits of ExcValue go to bits 4..1, and bit 0 is
        /// zero. For example, mode 2 and value 5 give 0x40 | 0x0A = 0x4A.
        /// </summary>
        public byte ToByte()
        {
            System.Collections.BitArray mode = new System.Collections.BitArray(new byte[] { (byte)this.ExcMode });
            System.Collections.BitArray val  = new System.Collections.BitArray(new byte[] { (byte)this.ExcValue });

            System.Collections.BitArray bits = new System.Collections.BitArray(8);
            bits[7] = mode[2];
            bits[6] = mode[1];
            bits[5] = mode[0];
            bits[4] = val[3];
            bits[3] = val[2];
            bits[2] = val[1];
            bits[1] = val[0];
            bits[0] = false;
            byte[] bytes = new byte[1];
            bits.CopyTo(bytes, 0);
            return bytes[0];
        }

    }

}
