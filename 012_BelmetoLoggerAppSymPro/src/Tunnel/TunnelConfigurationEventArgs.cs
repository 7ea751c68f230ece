namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    using System;

    /// <summary>
    /// Carries one tunnel configuration to event handlers.
    /// </summary>
    public class TunnelConfigurationEventArgs : EventArgs
    {
        private TunnelConfiguration _TunnelConfiguration;

        /// <summary>
        /// Creates an instance of the TunnelConfigurationEventArgs class.
        /// </summary>
        /// <param name="tunnelConfiguration">The TunnelConfiguration.</param>
        public TunnelConfigurationEventArgs(TunnelConfiguration tunnelConfiguration)
        {
            // The reference is stored as given; it is not copied, so handlers see later changes to
            // the same object.
            TunnelConfiguration = tunnelConfiguration;
        }
        
        /// <summary>
        /// Gets the TunnelConfiguration.
        /// </summary>
        public TunnelConfiguration TunnelConfiguration
        {
            get => _TunnelConfiguration;
            set => _TunnelConfiguration = value;
        }
    }
}
