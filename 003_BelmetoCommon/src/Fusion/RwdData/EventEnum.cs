namespace Belmeto.Common.Fusion.RwdData
{
    /// <summary>
    /// This is a shallow copy of the same enum EventEnum in Core.
    /// </summary>
    public enum EventType
    {
        TimeAdjust = 0,
        EeInit = 1,
        ColdBoot = 2,
        WarmBoot = 3,
        ClockSet = 4,
        BatteryLow = 5,
        TwelveVoltError = 6,
        MmcFail = 7,
        NewFile = 8,
        CardOut = 9,
        CardIn = 10,
        BadCmd = 11,
        NetClockSet = 12,
        PackManual = 13,
        IPackExtended = 255
    }
}
