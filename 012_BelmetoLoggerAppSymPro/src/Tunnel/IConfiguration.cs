/*
 * Exposes the tunnel configuration list and a Clone that returns a Configuration.
 */
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    public interface IConfiguration
    {
        List<TunnelConfiguration> TunnelConfigurations { get; }

        Configuration Clone();
    }
}
