namespace Belmeto.PortalStrings
{
    /// <summary>
    /// Keys of the portal's UI strings that 012's timeline items look up through App.GetUIString;
    /// each key is its own name.
    /// </summary>
    public static class PortalString
    {
        public const string User = nameof(User);
        public const string FileSizeKB = nameof(FileSizeKB);
        public const string Carrier = nameof(Carrier);
        public const string SignalStrength = nameof(SignalStrength);
        public const string DurationMinSec = nameof(DurationMinSec);
        public const string DurationInSec = nameof(DurationInSec);
        public const string DataBytesRXTX = nameof(DataBytesRXTX);
        public const string SoftwareNotes = nameof(SoftwareNotes);
    }
}
