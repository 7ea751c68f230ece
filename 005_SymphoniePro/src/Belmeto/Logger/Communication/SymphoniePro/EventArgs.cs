using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// A connection of the device library opened, closed or changed its equipment.
    /// </summary>
    public class EquipmentChangedEventArgs : EventArgs
    {
        public EquipmentChangedEventArgs(EquipmentStatusChange equipChange, uint connectionId, ConnectionProtocol connectionTransport)
        {
            EquipChange = equipChange;
            ConnectionId = connectionId;
            ConnectionTransport = connectionTransport;
        }

        public EquipmentStatusChange EquipChange { get; }
        public uint ConnectionId { get; }
        public ConnectionProtocol ConnectionTransport { get; }
    }

    /// <summary>
    /// Percentage of a firmware update that is done.
    /// </summary>
    public class PercentCompletedEventArgs : EventArgs
    {
        public PercentCompletedEventArgs(byte percent)
        {
            ProgressPercentage = percent;
        }

        public int ProgressPercentage { get; }
    }

    /// <summary>
    /// Bytes of a package downloaded so far and the time it took.
    /// </summary>
    public class FileDownloadProgressEventArgs : EventArgs
    {
        public FileDownloadProgressEventArgs(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading)
        {
            FileNumber = fileNumber;
            FileSize = fileSize;
            BytesDownloaded = bytesDownloaded;
            MillisecondsSpentDownloading = millisecondsSpentDownloading;
        }

        public int FileNumber { get; }
        public int FileSize { get; }
        public int BytesDownloaded { get; }
        public double MillisecondsSpentDownloading { get; }
    }
}
