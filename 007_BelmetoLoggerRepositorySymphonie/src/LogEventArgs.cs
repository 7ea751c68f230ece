/*
 * Carries a single text value to log event handlers.
 */
using System;

namespace Belmeto.Logger.Repository.SymphoniePro {
    public class LogEventArgs : EventArgs {
        public string Value;
    }
}
