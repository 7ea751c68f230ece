namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// The logger's answer to opening or loading a firmware file: its state and, while open, how
    /// many bytes it already holds.
    /// </summary>
    public class FirmwareFileLoadOrOpenStatus
    {
        /// <summary>
        /// The transport and the application name the same states twice; the pairs share a value.
        /// </summary>
        public enum StatusOptions : byte
        {
            StatusOk = 0,
            OpenedAndLoaded = StatusOk,
            StatusFileOpened = 1,
            Opened = StatusFileOpened,
            StatusFileAlreadyOpened = 2,
            Busy = StatusFileAlreadyOpened,
            StatusFull = 3,
            ReadyForTransfer = 4
        }

        public StatusOptions Status { get; set; }
        public uint OffsetIfOpen { get; set; }
    }
}
