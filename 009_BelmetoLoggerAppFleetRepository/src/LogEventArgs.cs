/*
 * Event payload carrying one string message in a public field.
 */
using System;

namespace Belmeto.LoggerApp.Fleet.Repository
{
    public class LogEventArgs : EventArgs
    {
        public string Value;
    }
}
