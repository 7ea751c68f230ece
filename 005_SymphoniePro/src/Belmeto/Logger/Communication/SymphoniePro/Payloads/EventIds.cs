namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    // Event id sets of the three recent-event classes RecentEvent names. No names are known, so an
    // id prints as its number.

    public enum ScriptLogEventId : ushort
    {
    }

    public enum ObservationLogEventId : ushort
    {
    }

    public enum DefaultEvent : ushort
    {
    }
}
