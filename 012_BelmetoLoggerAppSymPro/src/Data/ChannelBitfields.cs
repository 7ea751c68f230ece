/*
 * Gives each logger channel one bit of a uint flag set and adds composite masks for channel
 * groups; StringEnumConverter writes defined values by name in JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Belmeto.LoggerApp.SymPro.Data
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ChannelBitfields : uint
    {
        /// <summary>
        /// Each channel sits one bit above its number's index: CH1 is bit 1, so no named channel
        /// uses bit 0, and CH26 is bit 26.
        /// </summary>
        CH1 = 0x00000002,
        CH2 = 0x00000004,
        CH3 = 0x00000008,
        CH4 = 0x00000010,
        CH5 = 0x00000020,
        CH6 = 0x00000040,
        CH7 = 0x00000080,
        CH8 = 0x00000100,
        CH9 = 0x00000200,
        CH10 = 0x00000400,
        CH11 = 0x00000800,
        CH12 = 0x00001000,
        CH13 = 0x00002000,
        CH14 = 0x00004000,
        CH15 = 0x00008000,
        CH16 = 0x00010000,
        CH17 = 0x00020000,
        CH18 = 0x00040000,
        CH19 = 0x00080000,
        CH20 = 0x00100000,
        CH21 = 0x00200000,
        CH22 = 0x00400000,
        CH23 = 0x00800000,
        CH24 = 0x01000000,
        CH25 = 0x02000000,
        CH26 = 0x04000000,
        /// <summary>
        /// EXTENDEDANALOG is bit 27 and is in no ALL mask; only the two _EXTENDEDANALOG groups
        /// include it.
        /// </summary>
        EXTENDEDANALOG = 0x08000000,
        DIGITAL_ALL = CH1 | CH2 | CH3 | CH4 | CH5 | CH6 | CH7 | CH8 | CH9 | CH10 | CH11 | CH12,
        DIGITAL_89 = CH8 | CH9,
        ANALOG_ALL = CH16 | CH17 | CH18 | CH19 | CH20 | CH21 | CH22 | CH23 | CH24 | CH25 | CH26 | CH14 | CH15 | CH13,
        ANALOG_13TO15 = CH13 | CH14 | CH15,
        ANALOG_16TO19 = CH16 | CH17 | CH18 | CH19,
        ANALOG_16TO19_EXTENDEDANALOG = CH16 | CH17 | CH18 | CH19 | EXTENDEDANALOG,
        ANALOG_20TO26 = CH20 | CH21 | CH22 | CH23 | CH24 | CH25 | CH26,
        ANALOG_20TO26_EXTENDEDANALOG = CH20 | CH21 | CH22 | CH23 | CH24 | CH25 | CH26 | EXTENDEDANALOG,
        /// <summary>
        /// ANALOG_ALL is 0x07FFE000 (bits 13 to 26). Removing bits 16 to 19 leaves CH13-15 plus
        /// CH20-26, and removing CH13-15 gives 0x07FF0000.
        /// </summary>
        ANALOG_NOT_16TO19 = ANALOG_ALL & (~ANALOG_16TO19),
        ANALOG_16TO26 = ANALOG_ALL & (~(ANALOG_13TO15 | DIGITAL_ALL))
    }
}
