namespace Belmeto.LoggerApp.SymPro.Export
{
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Container for <see cref="ExportMode"/> values.
    /// </summary>
    public class ExportModeDetail
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportModeDetail"/> class.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public ExportModeDetail(ExportMode mode)
        {
            // Mode is set first because both descriptions below are derived from it.
            this.Mode = mode;
            this.Description = mode.Description();
            // The localized text comes from the mode's resource key, so it can differ from
            // Description, which is read from the enum itself.
            this.LocalizedDescription = App.GetUIString(mode.GetResourceKeyID(), false);
        }

        /// <summary>
        /// The export mode
        /// </summary>
        public ExportMode Mode { get; set; }

        /// <summary>
        /// Description of the export mode
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the localized description.
        /// </summary>
        /// <value>
        /// The localized description.
        /// </value>
        public string LocalizedDescription { get; private set; }
    }
}
