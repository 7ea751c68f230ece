namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [XmlRoot("TunnelConfigurations")]
    public class Configuration : IConfiguration
    {
        private readonly List<TunnelConfiguration> _tunnelConfigurations;

        /// <summary>
        /// Defaults to true so that a missing configuration file still counts as valid.
        /// </summary>
        private bool _isValid;

        /// <summary>
        /// Creates an instance of the Configuration class.
        /// </summary>
        public Configuration()
        {
            _tunnelConfigurations = new List<TunnelConfiguration>();
            IsValid = true;
        }

        /// <summary>
        /// Gets the actual tunnel configurations.
        /// </summary>
        [XmlElement("TunnelConfiguration")]
        public List<TunnelConfiguration> TunnelConfigurations => _tunnelConfigurations;

        /// <summary>
        /// Gets or sets whether or not the tunnel configuration's values are valid.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get => _isValid;
            set => _isValid = value;
        }

        /// <summary>
        /// This will "deep copy" the configurations. 
        /// </summary>
        /// <returns>
        /// A copy of the current configurations.
        /// </returns>
        public Configuration Clone()
        {
            var cloneConfigurations = new Configuration();
            foreach (var tunnelConfiguration in TunnelConfigurations)
            {
                // Every copied member is a string, a bool or a nullable ushort, so the copies
                // share no mutable state with the source.
                var cloneConfig = new TunnelConfiguration
                {
                    Name = tunnelConfiguration.Name, 
                    ServerAddress = tunnelConfiguration.ServerAddress,
                    Port = tunnelConfiguration.Port,
                    TunnelToken = tunnelConfiguration.TunnelToken,
                    LaunchOnStartup = tunnelConfiguration.LaunchOnStartup
                };

                cloneConfigurations.TunnelConfigurations.Add(cloneConfig);
            }

            return cloneConfigurations;
        }

        /// <summary>
        /// The override of Equal().
        /// </summary>
        /// <param name="obj">The object that should be compared against.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            var compareConfig = obj as Configuration;

            // Any object that is not a Configuration, including null, compares unequal.
            return compareConfig != null && Equals(compareConfig);
        }

        /// <summary>
        /// The override of Equal specific to this class.
        /// </summary>
        /// <param name="providedConfigurations">The configuration to compare.</param>
        /// <returns>True if equal.</returns>
        protected bool Equals(Configuration providedConfigurations)
        {
            // Comparison is by set: order and duplicates are ignored, so lists [A, A] and [A]
            // compare equal.
            var thisCompareResults =
                TunnelConfigurations.Except(providedConfigurations.TunnelConfigurations).ToList();
            var providedCompareResults =
                providedConfigurations.TunnelConfigurations.Except(TunnelConfigurations).ToList();
            
            return !thisCompareResults.HasItems()
                   && !providedCompareResults.HasItems();
        }

        /// <summary>
        /// The list's reference hash can differ for two configurations that Equals considers equal.
        /// </summary>
        public override int GetHashCode()
        {
            return TunnelConfigurations == null ? 0 : TunnelConfigurations.GetHashCode();
        }
    }
}
