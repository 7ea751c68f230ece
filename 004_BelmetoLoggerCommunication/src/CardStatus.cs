namespace Belmeto.Logger.Communication
{
    using System;

    /// <summary>
    /// Capacity and free space are ulong, but the measurement data count is uint, so it can hold at
    /// most 4,294,967,295 bytes.
    /// </summary>
    [Serializable]
    /// <summary>
    /// Represents the status of the storage card.
    /// </summary>
    public class CardStatus
    {
        public CardStatus()
        {
            // Starts as an empty label instead of null, so readers can use VolumeLabel without a
            // null check.
            this.VolumeLabel = string.Empty;
        }

        /// <summary>
        /// Gets or sets the maximum size or capacity of the card in bytes.
        /// </summary>
        public ulong CapacityInBytes { get; set; }

        /// <summary>
        /// Gets or sets the amount of storage free on the card.
        /// </summary>
        public ulong BytesFree { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes used in storage for measurement data files.
        /// </summary>
        public uint MeasurementDataUsedInBytes { get; set; }

        /// <summary>
        /// Gets or sets the flag to indicate whether the system is processing (writing) data is active.
        /// </summary>
        public bool IsProcessingActive { get; set; }

        /// <summary>
        /// Gets or sets the flag to indicate whether the card is present.
        /// </summary>
        public bool IsPresent { get; set; }

        /// <summary>
        /// Gets or sets the flag to indicate whether the card is write protected.
        /// </summary>
        public bool IsWriteProtected { get; set; }

        /// <summary>
        /// Gets or sets the volume label for the card.
        /// </summary>
        public string VolumeLabel { get; set; }
    }
}
