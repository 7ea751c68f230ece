/*
 * Decodes a two-byte status word into seven per-channel SCM states and reports whether any card is
 * present. On a little-endian host the constructor pairs bit i of the first byte with bit i of the
 * second and hands each pair to Utilities.CheckStatus.
 */
using System;
using System.Collections;
using System.Text;
using Enums = Belmeto.SymProCommon.Enums;

namespace Belmeto.SymProCommon.Structures
{
    [Serializable()]
    public class SCMStatus
    {
        public byte[] OriginalBytes { get; }

        public Enums.SVSCMStatus[] MChannelStatus;

        public SCMStatus()
        {
        }

        public SCMStatus(byte[] bytes) : this(bytes, 0)
        {
        }

        /// <summary>
        /// Needs at least start + 2 bytes; the two raw bytes are kept in OriginalBytes.
        /// </summary>
        public SCMStatus(byte[] bytes, int start)
        {
            OriginalBytes = new byte[2];
            var firstByte = bytes[start];
            OriginalBytes[0] = bytes[start];
            var low = new BitArray(BitConverter.GetBytes((short)firstByte));
            var secondByte = bytes[start + 1];
            OriginalBytes[1] = bytes[start + 1];
            var high = new BitArray(BitConverter.GetBytes((short)secondByte));
            MChannelStatus = new Enums.SVSCMStatus[7];
            // Only bits 0 to 6 are used, so bit 7 of each byte is ignored; for example bytes 0x05
            // and 0x01 give channel 0 the pair (true, true) and channel 2 the pair (true, false).
            for (var i = 0; i < 7; i++)
            {
                MChannelStatus[i] = Utilities.CheckStatus(low[i], high[i]);
            }
        }


        /// <summary>
        /// Returns true at the first channel whose state is not NoSCM, and false when all seven are
        /// NoSCM; needs MChannelStatus filled by the byte constructor.
        /// </summary>
        public bool CardsPresent()
        { 
            bool noError = false;
            for (int i = 0; i < 7; i++)
            {
                if (MChannelStatus[i] != Enums.SVSCMStatus.NoSCM)
                {
                    noError = true;
                    break;
                }
            }
            return noError;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine(@"SCM Card Status");
            sb.AppendLine();
            sb.AppendLine(@"------------------------------");
            sb.AppendLine(
                $"1:{MChannelStatus[0]} 2:{MChannelStatus[1]} 3:{MChannelStatus[2]} 4:{MChannelStatus[3]} 5:{MChannelStatus[4]} 6:{MChannelStatus[5]} 7:{MChannelStatus[6]}");
            return sb.ToString();
        }
    }
}
