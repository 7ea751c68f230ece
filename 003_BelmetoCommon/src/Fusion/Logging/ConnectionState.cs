namespace Belmeto.Common.Fusion.Logging
{
    /// <summary>
    /// The current connection state of the logger
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Connected to the service.
        /// </summary>
        Connect = 1,

        /// <summary>
        /// Manually disconnected from the service.
        /// </summary>
        Disconnect = 2,

        /// <summary>
        /// Disconnected from the service due to inactivity.
        /// </summary>
        DisconnectBecauseInactive = 3
    }
}
