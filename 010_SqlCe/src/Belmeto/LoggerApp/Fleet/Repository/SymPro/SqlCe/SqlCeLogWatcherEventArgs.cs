/*
 * Carries the text of one SqlCeLogWatcher write, including any appended newline.
 */
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public class SqlCeLogWatcherEventArgs : EventArgs
    {
        public string Value;
    }
}
