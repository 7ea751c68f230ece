namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Labels that the ToString overrides of this assembly put in front of each value; the
    /// format strings take the placeholders their callers pass.
    /// </summary>
    internal static class Constants
    {
        internal const string AnalogChannelConfigToString = "Analog Channel Config";
        internal const string AnalogChannelConfigExcitationSettings = "Excitation Settings";
        internal const string AnalogChannelConfigExcitationMode = "Excitation Mode: {0}, Excitation: {1}";

        internal const string CalculatedDescriptorDescription = "Description: ";
        internal const string CalculatedDescriptorUnits = "Units: ";
        internal const string CalculatedDescriptorFunction = "Function: ";
        internal const string CalculatedDescriptorDataType = "Data Type: ";
        internal const string GHIChannel = "{0}: {1}";
        internal const string CalculatedDescriptorGHIChannel = "GHI Channel";
        internal const string CalculatedDescriptorDIFChannel = "DIF Channel";
        internal const string CalculatedDescriptorNumeratorChannel = "Numerator Channel";
        internal const string CalculatedDescriptorDenominatorChannel = "Denominator Channel";
        internal const string CalculatedDescriptorInputChannel = "Input Channel";

        internal const string CallScheduleSessionTimeoutMin = "Session Timeout (min): ";
        internal const string CallScheduleIdleTimeOutMin = "Idle Timeout (min): ";
        internal const string CallScheduleListenTimeoutMin = "Listen Timeout (min): ";
        internal const string CallScheduleInCall = "RCP In Call: ";
        internal const string CallScheduleOutCall = "RCP Out Call: ";
        internal const string CallScheduleRCPOutCall = "SMTP Call: ";
        internal const string CallScheduleCall = "FTP Call: ";

        internal const string Enabled = "Enabled: ";
        internal const string Mode = "Mode: ";
        internal const string CallDayOfWeek = "Call Day Of Week: ";
        internal const string CallIntervalMin = "Call Interval (min): ";
        internal const string CallTimeOfDayInMin = "Call Time Of Day (min): ";
    }
}
