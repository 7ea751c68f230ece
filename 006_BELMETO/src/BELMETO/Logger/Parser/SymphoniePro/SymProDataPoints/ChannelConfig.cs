/*
 * Holds a logger's channel hardware setup: excitation pulse length, digital channel settings,
 * seven built-in analog excitation configs and fourteen analog modes. The constructor decodes a
 * 31-byte block and ToBytes writes the same layout back. The duration is in bytes 0–3 and the
 * digital settings start at byte 4. Bytes 10–16 hold one built-in analog config each, and bytes
 * 17–30 hold one analog mode each. ToString renders the setup as tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [System.Serializable()]
    public class ChannelConfig
    {
        public UInt32 ExcPulseDurationMs;
        public DigitalChannelConfig Digital;
        public AnalogChannelConfig[] AnalogBuiltIn;
        public SVAnalogMode[] AnalogModes;
        
        protected const int ANALOG_BUILTIN_CHANNELS = 7;
        protected const int ANALOG_CHANNELS = 14;
        protected const int DIGITAL_CHANNELS = 12;

        /// <summary>
        /// Creates the arrays but leaves every AnalogBuiltIn slot null. All seven must be set
        /// before ToBytes or ToString, since both read every slot.
        /// </summary>
        public ChannelConfig()
        {
            Digital = new DigitalChannelConfig();
            AnalogBuiltIn = new AnalogChannelConfig[ANALOG_BUILTIN_CHANNELS];
            AnalogModes = new SVAnalogMode[ANALOG_CHANNELS];
        }

        public ChannelConfig(byte[] bytes)
            : this(bytes, 0)
        {            
        }

        public ChannelConfig(byte[] bytes, int start)
        {
            ExcPulseDurationMs = Conversion.FourByteToUInt(bytes, start);
            // The digital settings sit between offsets 4 and 10, where the analog block begins.
            Digital = new DigitalChannelConfig(bytes, start + 4);
            AnalogBuiltIn = AnalogChannelConfig.ConvertBytesToSVAnaChConfig(bytes, start + 10, ANALOG_BUILTIN_CHANNELS);
            AnalogModes = ConvertBytesToSVAnaModes(bytes, start + 17, ANALOG_CHANNELS);
        }

        private SVAnalogMode[] ConvertBytesToSVAnaModes(byte[] bytes, int start, int count)
        {
            var newModes = new SVAnalogMode[count];
            for (int i = 0; i < count; i++)
            {
                // Each mode is the raw byte cast to the enum, with no range check.
                newModes[i] = (SVAnalogMode) bytes[start + i];
            }
            return newModes;
        }


        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine();
            builder.AppendLine(this.GetType().Name);
            builder.AppendLine();
            builder.AppendLine("ExcPulseDurationMs: " + ExcPulseDurationMs.ToString());
            builder.AppendLine();

            builder.AppendLine("AnalogExcitationModes");
            builder.AppendLine("Ch.\tMode\tExc\tAnaMode");
            for (int i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                // Only the first seven analog modes are printed, beside the built-in configs;
                // modes 8–14 are not shown.
                builder.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", i + 1, AnalogBuiltIn[i].ExcMode, AnalogBuiltIn[i].ExcValue, AnalogModes[i]));
            }
            builder.AppendLine();
            builder.AppendLine("DigitalChannelModes");
            builder.AppendLine("Dir.\tPullup\tSine\tFastFilter");
            for (int i = 0; i < DIGITAL_CHANNELS; i++)
            {
                // Each Digital flag array must hold at least 12 entries.
                builder.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", i + 1, Digital.PullUpEnabled[i], Digital.SineNotSquare[i], Digital.FastFilterEnabled[i]));
            }
            return builder.ToString();
        }

        public byte[] ToBytes()
        {
            var bytes = new byte[31];
            Conversion.UIntToBytes(ExcPulseDurationMs).CopyTo(bytes, 0);
            Digital.ToByte().CopyTo(bytes, 4);
            bytes[10] = this.AnalogBuiltIn[0].ToByte();
            bytes[11] = this.AnalogBuiltIn[1].ToByte();
            bytes[12] = this.AnalogBuiltIn[2].ToByte();
            bytes[13] = this.AnalogBuiltIn[3].ToByte();
            bytes[14] = this.AnalogBuiltIn[4].ToByte();
            bytes[15] = this.AnalogBuiltIn[5].ToByte();
            bytes[16] = this.AnalogBuiltIn[6].ToByte();
            ConvertToByteArray(this.AnalogModes).CopyTo(bytes, 17);
            return bytes;
        }

        /// <summary>
        /// Reads exactly 14 modes, so Modes must have at least that many.
        /// </summary>
        private byte[] ConvertToByteArray(SVAnalogMode[] Modes)
        {
            var newBytes = new byte[ANALOG_CHANNELS];
            for (int i = 0; i < ANALOG_CHANNELS; i++)
            {
                newBytes[i] = (byte)Modes[i];
            }
            return newBytes;
        }
    }
}
