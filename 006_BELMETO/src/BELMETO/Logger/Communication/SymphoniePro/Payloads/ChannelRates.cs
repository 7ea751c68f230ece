/*
 * Converts the channel-rate block between bytes and objects. Each channel has a five-byte
 * ChannelRate record: a ushort data-point period in seconds, a ushort sample rate in milliseconds,
 * and a ChannelConfig byte of flags and data type. ToBytes lays out 12 digital, 14 analog and 6
 * RS485 records, then one diagnostic record, 165 bytes in all. It writes each record at the offset
 * the byte constructor reads it from. The constructor also reads three calculated-channel records
 * and stamps their data type as CSRI_CALC. ToBytes and ToString cover the digital, analog, RS485
 * and diagnostic groups.
 */
namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    using System;
    using System.Collections;
    using System.Text;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Enums;

    [Serializable]
    public class ChannelRates
    { 
        public ChannelRate[] ChRatesDigital;

        public ChannelRate[] ChRatesAnalog;
        public ChannelRate[] ChRatesRS485;
        public ChannelRate ChRatesDiagnostic;

        public ChannelRate[] ChRatesCalculated;

        /// <summary>
        /// Five bytes per rate record: two for the period, two for the sample rate and one config
        /// byte.
        /// </summary>
        private const ushort SV_NUM_RS485_CHANNELS = 6;
        private const ushort CHANNEL_RATE_BYTES = 5;

        /// <summary>
        /// Sizes the arrays but leaves every element null except the diagnostic rate.
        /// </summary>
        public ChannelRates()
        {
            ChRatesAnalog = new ChannelRate[14];
            ChRatesDigital = new ChannelRate[12];
            ChRatesRS485 = new ChannelRate[SV_NUM_RS485_CHANNELS];
            ChRatesDiagnostic = new ChannelRate();
            ChRatesCalculated = new ChannelRate[3];
        }
        public ChannelRates(byte[] bytes) : this(bytes, 0)
        {
            
        }
        /// <summary>
        /// All offsets count from start. Digital at 0, analog at 60, RS485
        /// at 130, diagnostic at 160, and calculated at 30, so calculated and digital read
        /// overlapping bytes.
        /// </summary>
        public ChannelRates(byte[] bytes, int start)
        {
            // The input must hold at least start + 165 bytes, since the diagnostic record sits at
            // start + 160.
            ChRatesDigital  = BytesToChRates(bytes, start + 0, 12);
            ChRatesAnalog   = BytesToChRates(bytes, start + 12 * CHANNEL_RATE_BYTES, 14);
            // (6 + 14) × 5 + 6 × 5 = 130, the same offset ToBytes computes as 60 + 70.
            ChRatesRS485    = BytesToChRates(bytes, start + ((6 + 14) * CHANNEL_RATE_BYTES + SV_NUM_RS485_CHANNELS * CHANNEL_RATE_BYTES), SV_NUM_RS485_CHANNELS);
            // 10 × 16 = 160, right after the six RS485 records that span 130 to 159.
            ChRatesDiagnostic = new ChannelRate(bytes, start + (10 * 16));
            ChRatesCalculated = BytesToChRates(bytes, start + 6 * CHANNEL_RATE_BYTES, 3);
            // The data type bits read for calculated channels are replaced, so every calculated
            // rate reports CSRI_CALC whatever its config byte held.
            foreach (var rate in ChRatesCalculated)
            {
                rate.Config.DataType = SVDataType.CSRI_CALC;
            }
        }

        /// <summary>
        /// Reads count consecutive five-byte records from start; for example, count 3 at 30 reads
        /// offsets 30, 35 and 40.
        /// </summary>
        private ChannelRate[] BytesToChRates(byte[] bytes, int start, int count)
        {
            ChannelRate[] rates = new ChannelRate[count];
            for (int i = 0; i < count; i++)
            {
                rates[i] = new ChannelRate(bytes, start + i * CHANNEL_RATE_BYTES);
            }
            return rates;
        }


        public Byte [] ToBytes()
        {
            // (12 + 14 + 6) × 5 + 5 = 165 bytes. start, startC and startD are the analog (60),
            // RS485 (130) and diagnostic (160) offsets.
            Byte[] bytes = new Byte[(12+14+SV_NUM_RS485_CHANNELS)*CHANNEL_RATE_BYTES+CHANNEL_RATE_BYTES];
            int start = 12 * CHANNEL_RATE_BYTES;
            int startC = start + 14 * CHANNEL_RATE_BYTES;
            int startD = startC + SV_NUM_RS485_CHANNELS * CHANNEL_RATE_BYTES;
            // Every element of ChRatesDigital, ChRatesAnalog and ChRatesRS485 must be set, because
            // the default constructor leaves them null.
            for (int i = 0; i < 12; i++)
            {
                Conversion.UShortToBytes(ChRatesDigital[i].DataPointPeriodSec).CopyTo(bytes, 0 + i * CHANNEL_RATE_BYTES);
                Conversion.UShortToBytes(ChRatesDigital[i].SampleRateMs     ).CopyTo(bytes, 2 + i * CHANNEL_RATE_BYTES);
                bytes[4 + i * CHANNEL_RATE_BYTES] = ChRatesDigital[i].Config.ToByte();
            }
            for (int i = 0; i < 14; i++)
            {
                Conversion.UShortToBytes(ChRatesAnalog[i].DataPointPeriodSec).CopyTo(bytes, start + i * CHANNEL_RATE_BYTES);
                Conversion.UShortToBytes(ChRatesAnalog[i].SampleRateMs).CopyTo(bytes, start + 2 + i * CHANNEL_RATE_BYTES);
                bytes[start + 4 + i * CHANNEL_RATE_BYTES] = ChRatesAnalog[i].Config.ToByte();
            }
            for (int i = 0; i < SV_NUM_RS485_CHANNELS; i++)
            {
                Conversion.UShortToBytes(ChRatesRS485[i].DataPointPeriodSec).CopyTo(bytes, startC + i * CHANNEL_RATE_BYTES);
                Conversion.UShortToBytes(ChRatesRS485[i].SampleRateMs).CopyTo(bytes, startC + 2 + i * CHANNEL_RATE_BYTES);
                bytes[startC + 4 + i * CHANNEL_RATE_BYTES] = ChRatesRS485[i].Config.ToByte();
            }
            Conversion.UShortToBytes(ChRatesDiagnostic.DataPointPeriodSec).CopyTo(bytes, startD);
            Conversion.UShortToBytes(ChRatesDiagnostic.SampleRateMs).CopyTo(bytes, startD + 2);
            bytes[startD + 4] = ChRatesDiagnostic.Config.ToByte();

            return bytes;
        }

        /// <summary>
        /// Lists each digital, analog and RS485 rate numbered from 1, then the diagnostic rate with
        /// an empty channel column.
        /// </summary>
        public override String ToString()
        {
            //collect Rates of all channels
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Digital Channel Rates");
            sb.AppendLine();
            sb.AppendLine(Channel.ChannelDescriptor.ToString());
            sb.AppendLine("Channel   DataRate(s)     SampleRate   StatEnable   RawEnable DataType       Reserved");
            for (int i = 0; i < 12; i++)
            {
                sb.AppendLine(string.Format(Channel.ChannelRateRowFormat,
                        i + 1, ChRatesDigital[i].DataPointPeriodSec, ChRatesDigital[i].SampleRateMs,
                        ChRatesDigital[i].Config.StatDataEnable, ChRatesDigital[i].Config.RawSampleEnable,
                        ChRatesDigital[i].Config.DataType, ChRatesDigital[i].Config.Reserved));
            }
            sb.AppendLine();
            sb.AppendLine("Analog Channel Rates");
            sb.AppendLine("Channel   DataRate(s)     SampleRate   StatEnable   RawEnable DataType       Reserved");
            for (int i = 0; i < 14; i++)
            {
                sb.AppendLine(string.Format(Channel.ChannelRateRowFormat,
                        i + 1, ChRatesAnalog[i].DataPointPeriodSec, ChRatesAnalog[i].SampleRateMs,
                        ChRatesAnalog[i].Config.StatDataEnable, ChRatesAnalog[i].Config.RawSampleEnable,
                        ChRatesAnalog[i].Config.DataType, ChRatesAnalog[i].Config.Reserved));
            }
            sb.AppendLine();
            sb.AppendLine("RS485 Channel Rates");
            sb.AppendLine("Channel   DataRate(s)     SampleRate   StatEnable   RawEnable DataType       Reserved");
            for (int i = 0; i < SV_NUM_RS485_CHANNELS; i++)
            {
                sb.AppendLine(string.Format(Channel.ChannelRateRowFormat,
                        i + 1, ChRatesRS485[i].DataPointPeriodSec, ChRatesRS485[i].SampleRateMs,
                        ChRatesRS485[i].Config.StatDataEnable, ChRatesRS485[i].Config.RawSampleEnable,
                        ChRatesRS485[i].Config.DataType, ChRatesRS485[i].Config.Reserved));
            }
            sb.AppendLine();
            sb.AppendLine("Diagnostic Channel Rate");
            sb.AppendLine("Channel   DataRate(s)     SampleRate   StatEnable   RawEnable DataType       Reserved");
            sb.AppendLine(string.Format(Channel.ChannelRateRowFormat,
                    string.Empty, ChRatesDiagnostic.DataPointPeriodSec, ChRatesDiagnostic.SampleRateMs,
                    ChRatesDiagnostic.Config.StatDataEnable, ChRatesDiagnostic.Config.RawSampleEnable,
                    ChRatesDiagnostic.Config.DataType, ChRatesDiagnostic.Config.Reserved));
            return sb.ToString();
        }

        /// <summary>
        /// One config byte. The parse constructor reads StatDataEnable at bit position 0,
        /// RawSampleEnable at 1, a four-bit DataType at 2 and two Reserved bits at 6, as
        /// BitPackToUInt numbers them.
        /// </summary>
        [Serializable]
        public class ChannelConfig
        {
            public Boolean StatDataEnable;
            public Boolean RawSampleEnable;
            public SVDataType DataType;
            public Byte Reserved;

            public ChannelConfig()
            {
                
            }
            public ChannelConfig(byte[] bytes)  : this(bytes,0)
            {
                
            }
            public ChannelConfig(byte[] bytes, int start)
            {
                StatDataEnable = Conversion.BitPackToUInt(bytes, start, 0, 1) == 1;
                RawSampleEnable = Conversion.BitPackToUInt(bytes, start, 1, 1) == 1;
                DataType = (SVDataType)(byte)Conversion.BitPackToUInt(bytes, start, 2, 4);
                Reserved = (byte)Conversion.BitPackToUInt(bytes, start, 6, 2);
            }

            /// <summary>
            /// BitArray.CopyTo puts index 0 in the least significant bit. So StatDataEnable becomes
            /// 0x80, RawSampleEnable becomes 0x40, and the low four bits of DataType are shifted
            /// left by two. Only those four DataType bits are kept, and Reserved is always written
            /// as zero. For example, StatDataEnable true, RawSampleEnable false and DataType 3 give
            /// 0x80 | 0x0C = 0x8C.
            /// </summary>
            public byte ToByte()
            {
                BitArray dataTypeBits = new BitArray(new byte[] { (byte)this.DataType });

                BitArray bits = new BitArray(8);
                bits[7] = this.StatDataEnable;
                bits[6] = this.RawSampleEnable;
                bits[5] = dataTypeBits[3];
                bits[4] = dataTypeBits[2];
                bits[3] = dataTypeBits[1];
                bits[2] = dataTypeBits[0];
                bits[1] = false;
                bits[0] = false;
                byte[] bytes = new byte[1];
                bits.CopyTo(bytes, 0);
                return bytes[0];

            }
        }
        /// <summary>
        /// Five-byte record: DataPointPeriodSec at start, SampleRateMs at start + 2 and the config
        /// byte at start + 4.
        /// </summary>
        [Serializable]
        public class ChannelRate
        {


            public UInt16 DataPointPeriodSec;
            public UInt16 SampleRateMs;
            public ChannelConfig Config;

            /// <summary>
            /// Allocates Config so that ToBytes and ToString can read it on a default-built rate.
            /// </summary>
            public ChannelRate()
            {
                Config = new ChannelConfig();
            }
            public ChannelRate(byte[] bytes) :this(bytes,0)
            {
                
            }
            public ChannelRate(byte[] bytes, int start)
            {
                DataPointPeriodSec = Conversion.TwoByteToUShort(bytes, 0 + start);
                SampleRateMs = Conversion.TwoByteToUShort(bytes, 2 + start);
                Config = new ChannelConfig(bytes, start + 4);
            }
        }
    }
}
