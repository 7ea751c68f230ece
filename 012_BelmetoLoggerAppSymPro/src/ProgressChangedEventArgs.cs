/*
 * Holds one progress report, set by the raiser after construction: how many items are done so far
 * and that count as a percentage of the total.
 */
namespace Belmeto.LoggerApp.SymPro
{
    using System;

    public class ProgressChangedEventArgs : EventArgs
    {
        private decimal _ProgressPercentage;

        private int _ProgressCount;

        public ProgressChangedEventArgs()
        {
        }

        public decimal ProgressPercentage
        {
            get => _ProgressPercentage;
            set => _ProgressPercentage = value;
        }

        public int ProgressCount
        {
            get => _ProgressCount;
            set => _ProgressCount = value;
        }
    }
}
