namespace Belmeto.Logger.Repository.SymphoniePro
{
    /// <summary>
    /// The tables of a site store that an import fills by bulk copy, one per kind of row.
    /// </summary>
    public enum LoggerTable
    {
        DailyLoggers,
        DailyDigitalChannels,
        DailyAnalogChannels,
        DailySerialChannels,
        DailyCalculatedChannels,
        Anemometers,
        GenericChannels,
        SimpleChannels,
        Totalizers,
        Vanes,
        DailyDiagnostics,
        RemoteCommunications,
        Diagnostics,
        EventItems
    }
}
