using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// Conver between SVDataMode and Bool
    /// </summary>
    public class ChannelDataModeConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ChannelDataModeConverter()
        {

        }

        /// <summary>
        /// Convert two bools to a Data Mode
        /// </summary>
        /// <param name="statistics"></param>
        /// <param name="raw"></param>
        /// <returns></returns>
        public SVDataMode ConvertBoolsToDataMode(bool statistics, bool raw)
        {
            // Two independent flags map onto four modes: both on, both off, statistics only, raw
            // only.
            if (statistics && raw)
            {
                return SVDataMode.StatisticalAndRaw;
            } 
            
            if (!statistics && !raw)
            {
                return SVDataMode.Disabled;
            }

            return (statistics) ? SVDataMode.Statistical : SVDataMode.Raw;
        }

        /// <summary>
        /// Convert a Data Mode to a bool.
        /// </summary>
        /// <param name="statNotraw"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool ConvertDataModeToBool(bool statNotraw, SVDataMode mode)
        {
            // statNotraw selects which flag to read back; StatsRaw yields true for either flag.
            if (statNotraw)
            {
                return mode == SVDataMode.Statistical || mode == SVDataMode.StatisticalAndRaw;
            }

            return mode == SVDataMode.Raw || mode == SVDataMode.StatisticalAndRaw;
        }
    }
}
