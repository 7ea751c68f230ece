namespace PortalStrings
{
    /// <summary>
    /// The other half of EventParser: the info event codes its ACF summaries take apart.
    /// </summary>
    public static partial class EventParser
    {
        public enum ParamKind
        {
            ACF_INPUT_ERR_LATCH = 152,
            ACF_OUTTMP_FAULT = 153,
            ACF_PRESS_FAULT = 154,
            ACF_HEADER_MISSING = 155,
            ACF_OUTTMP_MISSING = 156
        }
    }
}
