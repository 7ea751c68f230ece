namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    /// <summary>
    /// The values are explicit after ChannelSensor, so 6 and 8 to 98 are left unused.
    /// </summary>
    public enum ItemTypeEnum
    {
        Unknown,
        LoggerData,
        LoggerEvents,
        LoggerComm,
        LoggerNotes,
        ChannelSensor,
        /// <summary>
        /// LoggerDataAll keeps the value 7 and Header keeps 99; renumbering would change anything
        /// stored as a number.
        /// </summary>
        LoggerDataAll = 7,
        Header = 99,

        // Rows the main program (020) shows that the kinds above lack.
        Audit = 100,
        Channel,
        Point,
        PointResults,
        Task,
    }
}
