/*
 * Holds a channel configuration that round-trips through a fixed 31-byte block. Bytes 0-3 hold the
 * excitation pulse duration, 4-9 the digital channel settings, 10-16 one byte per built-in analog
 * channel, and 17-30 one analog mode byte per channel. The byte constructor and ToBytes use the
 * same offsets, so a change to one must be mirrored in the other. ToString lays the decoded values
 * out as tab-separated text for display.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    [Serializable()]
    public class ChannelConfig
    {
        public uint ExcPulseDurationMs;
        public DigitalChannelConfig Digital;
        public AnalogChannelConfig[] AnalogBuiltIn;
        public SVAnalogMode[] AnalogModes;
        protected const int ANALOG_BUILTIN_CHANNELS = 7;
        protected const int ANALOG_CHANNELS = 14;
        protected const int DIGITAL_CHANNELS = 12;
        /// <summary>
        /// Sizes the arrays to the channel counts, so that later code indexing up to
        /// ANALOG_BUILTIN_CHANNELS or ANALOG_CHANNELS stays in range once the entries are assigned.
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
            Digital = new DigitalChannelConfig(bytes, start + 4);
            AnalogBuiltIn = AnalogChannelConfig.ConvertBytesToSVAnaChConfig(bytes, start + 10, ANALOG_BUILTIN_CHANNELS);
            // The mode bytes begin directly after the seven built-in analog bytes, at start+17.
            AnalogModes = ReadSVAnalogModes(bytes, start + 10 + ANALOG_BUILTIN_CHANNELS, ANALOG_CHANNELS);
        }
        private SVAnalogMode[] ReadSVAnalogModes(byte[] bytes, int start, int count)
        {
            SVAnalogMode[] anaModes = new SVAnalogMode[count];
            for (int i = 0; i < count; i++)
            {
                // Each byte is cast straight to the enum without a range check, so a value with no
                // named member is kept as its number.
                anaModes[i] = (SVAnalogMode)bytes[start + i];
            }
            return anaModes;
        }
        public override string ToString()
        {
            System.Text.StringBuilder Result = new System.Text.StringBuilder();
            Result.AppendLine();
            Result.AppendLine("SVConfiguration");
            Result.AppendLine();
            Result.AppendLine("ExcPulseDurationMs\t" + ExcPulseDurationMs);
            Result.AppendLine();
            Result.AppendLine("Channel\tExcMode\tExcValue\tSVAnalogMode");
            Result.AppendLine("0\t1\t2\t3\t4\t5\t6\t7\t8\t9\t10\t11\t12\t13\t14");
            // Only the first seven analog modes are printed here, each paired with its built-in
            // channel; indices 7-13 of AnalogModes do not appear in this text.
            for (int i = 0; i < ANALOG_BUILTIN_CHANNELS; i++)
            {
                Result.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", i + 1, AnalogBuiltIn[i].ExcMode, AnalogBuiltIn[i].ExcValue, AnalogModes[i]));
            }
            Result.AppendLine();
            Result.AppendLine("Digital");
            Result.AppendLine("Channel\tPUEnable\tSineNSquare\tFastFilter");
            for (int i = 0; i < DIGITAL_CHANNELS; i++)
            {
                Result.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", i + 1, Digital.PullUpEnabled[i], Digital.SineNotSquare[i], Digital.FastFilterEnabled[i]));
            }
            return Result.ToString();
        }
        public byte[] ToBytes()
        {
            // The size is 31 = 4 + 6 + 7 + 14, the same layout that the byte constructor reads.
            byte[] retVal = new byte[31];
            Conversion.UIntToBytes(ExcPulseDurationMs).CopyTo(retVal, 0); //0-3
            Digital.ToByte().CopyTo(retVal, 4); //4-9
            retVal[10] = AnalogBuiltIn[0].ToByte(); //10
            retVal[11] = AnalogBuiltIn[1].ToByte(); //11
            retVal[12] = AnalogBuiltIn[2].ToByte(); //12
            retVal[13] = AnalogBuiltIn[3].ToByte(); //13
            retVal[14] = AnalogBuiltIn[4].ToByte(); //14
            retVal[15] = AnalogBuiltIn[5].ToByte(); //15
            retVal[16] = AnalogBuiltIn[6].ToByte(); //16
            ToBytes(AnalogModes).CopyTo(retVal, 17); //17:17-30
            return retVal;
        }
        private byte[] ToBytes(SVAnalogMode[] values)
        {
            // Always writes ANALOG_CHANNELS bytes, so values must hold at least 14 entries or
            // indexing throws.
            byte[] retVal = new byte[ANALOG_CHANNELS];
            for (int i = 0; i < ANALOG_CHANNELS; i++)
            {
                retVal[i] = (byte)values[i];
            }
            return retVal;
        }
    }
}
