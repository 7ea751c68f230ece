/*
 * Carries a connection state and message; unset fields default to Unknown and null.
 */
using System;

namespace Belmeto.Tunnel.Client
{
    public class TunnelConnectionEventArgs : EventArgs
    {
        public ConnectionState State;
        public string Message;
    }
}
