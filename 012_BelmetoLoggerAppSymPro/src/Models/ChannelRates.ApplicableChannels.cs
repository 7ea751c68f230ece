namespace Belmeto.LoggerApp.SymPro.Models
{
    public partial class ChannelRates
    {
        /// <summary>
        /// Bit mask of the channels a sensor of the built-in list may be set on: bit n is channel n.
        /// </summary>
        public uint ApplicableChannels { get; set; }
    }
}
