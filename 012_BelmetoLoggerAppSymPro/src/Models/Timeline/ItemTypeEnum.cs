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

        // Names the main program (020) uses: other names of the kinds above, and its own rows.
        Package = LoggerData,
        Logger = LoggerDataAll,
        Event = LoggerEvents,
        Notes = LoggerNotes,
        Note = LoggerNotes,
        SensorHistory = ChannelSensor,
        Audit = 100,
        Channel,
        Point,
        PointResults,
        Task,
    }
}
