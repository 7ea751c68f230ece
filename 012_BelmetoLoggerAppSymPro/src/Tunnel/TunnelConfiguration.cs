namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    using System.Xml.Serialization;

    public class TunnelConfiguration
    {
        private string _Name;

        private string _ServerAddress;

        private string _TunnelToken;

        private bool _LaunchOnStartup;

        /// <summary>
        /// Nullable, so a configuration with no port keeps the port element out of the file.
        /// </summary>
        private ushort? _Port;

        public TunnelConfiguration()
        {
        }

        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        public string ServerAddress
        {
            get => _ServerAddress;
            set => _ServerAddress = value;
        }

        public string TunnelToken
        {
            get => _TunnelToken;
            set => _TunnelToken = value;
        }

        public bool LaunchOnStartup
        {
            get => _LaunchOnStartup;
            set => _LaunchOnStartup = value;
        }

        [XmlElement(IsNullable = true)]
        public ushort? Port
        {
            get => _Port;
            set => _Port = value;
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention and writes Port only when it has a value.
        /// </summary>
        public bool ShouldSerializePort()
        {
            return Port.HasValue;
        }

        /// <summary>
        /// The override of Equal().
        /// </summary>
        /// <param name="obj">The object that should be compared against.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            var compareConfig = obj as TunnelConfiguration;

            return compareConfig != null && Equals(compareConfig);
        }

        /// <summary>
        /// The override of Equal specific to this class.
        /// </summary>
        /// <param name="config">The TunnelConfiguration to compare.</param>
        /// <returns>True if equal.</returns>
        protected bool Equals(TunnelConfiguration config)
        {
            // Compares strings with the static string.Equals, so a null Name, ServerAddress or
            // TunnelToken on either side is compared without throwing.
            return string.Equals(config.Name, Name) &&
                   string.Equals(config.ServerAddress, ServerAddress) &&
                   config.Port.Equals(Port) &&
                   string.Equals(config.TunnelToken, TunnelToken) &&
                   config.LaunchOnStartup.Equals(LaunchOnStartup);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 may overflow; unchecked lets it wrap instead of throwing.
            unchecked
            {
                // Uses the same five members as Equals, and nulls hash to 0.
                var hashCode = Name != null ? Name.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ (ServerAddress != null ? ServerAddress.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (TunnelToken != null ? TunnelToken.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ LaunchOnStartup.GetHashCode();
                hashCode = (hashCode*397) ^ Port.GetHashCode();
                return hashCode;
            }
        }
    }
}
