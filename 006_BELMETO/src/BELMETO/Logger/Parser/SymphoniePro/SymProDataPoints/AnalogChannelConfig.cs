/*
 * Holds one analog channel's excitation mode and excitation value. Both are read from a single
 * bit-packed byte and re-encoded by ToByte.
 */
using System;
using System.Collections.Generic;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System.Collections;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [System.Serializable()]
    public class AnalogChannelConfig
    {
        public SVChannelExcitationMode ExcMode;
        public SVChannelExcitation ExcValue;
        public AnalogChannelConfig()
        {

        }

        public AnalogChannelConfig(byte[] bytes)
            : this(bytes, 0)
        {

        }

        public AnalogChannelConfig(byte[] bytes, int start)
        {
            this.ExcMode = (SVChannelExcitationMode)Conversion.BitPackToUInt(bytes, start, 0, 3);
            this.ExcValue = (SVChannelExcitation)Conversion.BitPackToUInt(bytes, start, 3, 4);
        }

        /// <summary>
        /// Reads count configs from consecutive bytes, one byte each, beginning at start.
        /// </summary>
        public static AnalogChannelConfig[] ConvertBytesToSVAnaChConfig(byte[] bytes, int start, int count)
        {
            var newItems = new AnalogChannelConfig[count];
            for (int i = 0; i < count; i++)
            {
                newItems[i] = new AnalogChannelConfig(bytes, start + i);
            }
            return newItems;
        }

        /// <summary>
        /// Puts ExcMode's low three bits in bits 7–5 and ExcValue's low four bits in bits 4–1, most
        /// significant first, and leaves bit 0 clear. Any higher bits are dropped. Example: mode 5
        /// and value 3 give 1010 0110, which is 0xA6.
        /// </summary>
        public byte ToByte()
        {
            var pkMode = new BitArray(new byte[] { (byte)ExcMode });
            var excVal = new BitArray(new byte[] { (byte)ExcValue });

            var temp = new BitArray(8);
            temp[7] = pkMode[2];
            temp[6] = pkMode[1];
            temp[5] = pkMode[0];
            temp[4] = excVal[3];
            temp[3] = excVal[2];
            temp[2] = excVal[1];
            temp[1] = excVal[0];
            temp[0] = false;  //must be 0

            byte[] bytes = new byte[1];
            temp.CopyTo(bytes, 0);
            return bytes[0];
        }

    }
}
