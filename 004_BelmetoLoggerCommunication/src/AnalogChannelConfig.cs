/*
 * Holds a channel's excitation mode and excitation value, and renders them as three lines of text:
 * a heading, a settings label and a formatted excitation line.
 */
namespace Belmeto.Logger.Communication
{
    using System;
    using System.Text;
    using static Belmeto.SymProCommon.Enums;

    [Serializable]
    public class AnalogChannelConfig : BaseDomainType
    {
        public SVChannelExcitationMode ExcMode;

        public SVChannelExcitation ExcValue;

        public AnalogChannelConfig()
        {
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(Constants.AnalogChannelConfigToString);
            builder.AppendLine(Constants.AnalogChannelConfigExcitationSettings);
            // Mode and value go into a single format call, so the placeholders in that constant
            // decide how each one is shown.
            builder.AppendLine(string.Format(
                       Constants.AnalogChannelConfigExcitationMode,
                       ExcMode,
                       ExcValue));

            return builder.ToString();
        }
    }
}
