namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Keys of the user interface strings (App.GetUIString) that the main menu uses.
    /// </summary>
    public static class ResourceLabelKeys
    {
        public const string ErrorCauseUnknown = "ErrorCauseUnknown";
        public const string ErrorMarkingFiles = "ErrorMarkingFiles";
        public const string ErrorSeeDetailsAndLog = "ErrorSeeDetailsAndLog";
        public const string ErrorSendingLoggerCommand = "ErrorSendingLoggerCommand";
        public const string HomeScreenTitle = "HomeScreenTitle";
        public const string LockoutPinTooltip = "LockoutPinTooltip";
        public const string MainMenuCmdOpenLGRFile = "MainMenuCmdOpenLGRFile";
        public const string MarkAllFilesSent = "MarkAllFilesSent";
        public const string MarkAllFilesSentCompleted = "MarkAllFilesSentCompleted";
        public const string MarkFilesSentMessage = "MarkFilesSentMessage";
        public const string RecentEvents = "RecentEvents";
        public const string UpdatingLogger = "UpdatingLogger";
    }
}
