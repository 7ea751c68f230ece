/*
 * Event data holding a single client request type in a public, settable field.
 */
using System;
using Belmeto.SymProCommon.Tunnel;

namespace Belmeto.Tunnel.Client
{
    public class TunnelResponseReceivedArgs : EventArgs
    {
        public ClientRequestType Request;
    }
}
