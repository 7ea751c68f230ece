using System;
using Belmeto.SymProCommon.Tunnel;

namespace Belmeto.Tunnel.Client
{
    /// <summary>
    /// Names the logger a LoggerConnected, LoggerDisconnected or LoggerConnection* event is about.
    /// </summary>
    public class LoggerConnectionEventArgs : EventArgs
    {
        public LoggerInfo Logger;
    }
}
