using System.Globalization;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    /// <summary>
    /// Holds the memory card state as reported by the logger. Sizes are in bytes, and the derived
    /// values use decimal megabytes of 1,000,000 bytes.
    /// </summary>
    public class LoggerCardStatusInfo
    {
        private bool _Present;
        private bool _ProcessingActive;
        private bool _WriteProtected;
        /// <summary>
        /// This is only 32 bits wide, unlike the ulong capacity and free fields, so it tops out
        /// just above 4.29 GB.
        /// </summary>
        private uint _WindDataUsedInBytes; // member size is 4 bytes, ulong is 8
        private string _VolumeLabel;
        private ulong _CapacityInBytes;
        private ulong _BytesFree;

        public LoggerCardStatusInfo()
        {
        }

        public bool Present
        {
            get { return this._Present; }
            set { this._Present = value; }
        }
        public bool ProcessingActive
        {
            get { return this._ProcessingActive; }
            set { this._ProcessingActive = value; }
        }
        public bool WriteProtected
        {
            get { return this._WriteProtected; }
            set { this._WriteProtected = value; }
        }
        public uint WindDataUsedInBytes
        {
            get { return this._WindDataUsedInBytes; }
            set { this._WindDataUsedInBytes = value; }
        }
        public string VolumeLabel
        {
            get { return this._VolumeLabel; }
            set { this._VolumeLabel = value; }
        }
        public ulong CapacityInBytes
        {
            get { return this._CapacityInBytes; }
            set { this._CapacityInBytes = value; }
        }
        public ulong BytesFree
        {
            get { return this._BytesFree; }
            set { this._BytesFree = value; }
        }


        public string Capacity
        {
            // Converting the CapacityInBytes value to CapacityInMBytes by dividing ulong by 1000000. As a result
            // will get output value in ulong, but we need to display in MB. So need to convert ulong to string and 
            // change into Megabytes by appending a string function("MB")
            get { return (this.CapacityInBytes / 1000000).ToString("#,### MB", CultureInfo.CurrentCulture); }
        }

        public double SDMemoryFreeMB
        {
            get { return this.BytesFree / 1000000.0; }
        }
        public double SDMemoryUsedMB
        {
            get { return this.WindDataUsedInBytes / 1000000.0; }
        }
        public double SDMemoryOtherMB
        {
            // The cast to double keeps the subtraction from wrapping as ulong. If used plus free
            // exceed capacity, the result comes out negative instead of a huge number. For
            // example, 8,000,000 capacity, 3,000,000 used and 4,000,000 free gives 1.0 MB.
            get { return ((double)this.CapacityInBytes - this.WindDataUsedInBytes - this.BytesFree) / 1000000.0; }
        }

    }
}
