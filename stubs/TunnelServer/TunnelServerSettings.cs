// Stand-in for the tunnel server's own settings: the token clients must prove at login, and
// where the logger stand-in behind the server listens. Read from environment variables.
using System;

namespace Belmeto.Stubs.TunnelServer
{
    public class TunnelServerSettings
    {
        public const string TokenVariable = "BELMETO_TUNNEL_TOKEN";
        public const string LoggerPortVariable = "BELMETO_LOGGER_PORT";
        public const string LoggerDeviceVariable = "BELMETO_TUNNEL_LOGGER";

        /// <summary>Token a client must answer the login challenge with.</summary>
        public string TunnelToken { get; set; }

        /// <summary>Port of the logger stand-in on 127.0.0.1.</summary>
        public int LoggerPort { get; set; }

        /// <summary>Name the logger is opened under at the logger stand-in and listed under.</summary>
        public string LoggerDeviceName { get; set; }

        public static TunnelServerSettings FromEnvironment()
        {
            int loggerPort;
            if (!int.TryParse(Environment.GetEnvironmentVariable(LoggerPortVariable), out loggerPort))
                loggerPort = 47000;
            return new TunnelServerSettings
            {
                TunnelToken = Environment.GetEnvironmentVariable(TokenVariable) ?? "belmeto-tunnel",
                LoggerPort = loggerPort,
                LoggerDeviceName = Environment.GetEnvironmentVariable(LoggerDeviceVariable) ?? "TUNNEL#1"
            };
        }
    }
}
