namespace Belmeto.SymProCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The state of one SCM card from its two status bits: the bit of the first byte says a
        /// card is fitted, the bit of the second byte says it is a linear card rather than a vane card.
        /// </summary>
        public static Enums.SVSCMStatus CheckStatus(bool low, bool high)
        {
            if (!low)
            {
                return Enums.SVSCMStatus.NoSCM;
            }
            return high ? Enums.SVSCMStatus.Linear : Enums.SVSCMStatus.Vane;
        }

        /// <summary>
        /// The model number that leads a logger's full serial number (e.g. 8206 + 00042), or an
        /// empty string for a component type without one.
        /// </summary>
        public static string LoggerModelPrefix(byte componentType)
        {
            return componentType == (byte)Enums.SVComponentType.VBelmeto2 ? "8206" : string.Empty;
        }

        /// <summary>
        /// The model number of an iPack type (Enums.IPackModel), or an empty string when the type
        /// has no known model number.
        /// </summary>
        public static string IPackModelPrefix(int iPackType)
        {
            switch ((Enums.IPackModel)iPackType)
            {
                case Enums.IPackModel.iPackACCESS:
                    return "7169";
                case Enums.IPackModel.iPackGPSGSM:
                    return "4622";
                case Enums.IPackModel.iPackGPSDoCoMo:
                    return "4623";
                case Enums.IPackModel.iPackGPSIridium:
                    return "4620";
                case Enums.IPackModel.iPackGPSGSM3G:
                    return "7984";
                default:
                    return string.Empty;
            }
        }
    }
}
