namespace Belmeto.SymProCommon
{
    public static class Utilities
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
    }
}
