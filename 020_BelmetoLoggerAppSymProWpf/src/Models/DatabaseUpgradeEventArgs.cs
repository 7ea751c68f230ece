/*
 * Carries a progress message and a completion flag for a database upgrade, both public fields set
 * by the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    class DatabaseUpgradeEventArgs : System.EventArgs
    {
        public string Message;
        public bool IsComplete;

        public DatabaseUpgradeEventArgs(string message, bool isComplete)
        {
            Message = message;
            IsComplete = isComplete;
        }
    }
}
