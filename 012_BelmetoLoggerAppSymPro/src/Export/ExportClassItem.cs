namespace Belmeto.LoggerApp.SymPro.Export
{
    using Belmeto.SymProCommon;

    /// <summary>
    /// Class contains information about an exportable Class type (i.e. Status, Raw Data, QA)
    /// </summary>
    public class ExportClassItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportClassItem" /> class.
        /// </summary>
        /// <param name="exportEnum">The export enum.</param>
        /// <param name="description">The description.</param>
        public ExportClassItem(DataExportClass exportEnum, string description)
        {
            // The enum value and the text shown for it are stored exactly as given, with no check
            // that the description matches the enum.
            this.Enum = exportEnum;
            this.EnumDisplayName = description;
        }

        /// <summary>
        /// Gets or sets the enum.
        /// </summary>
        /// <value>The enum.</value>
        public DataExportClass Enum { get; set; }

        /// <summary>
        /// Gets or sets the name of the enum display.
        /// </summary>
        /// <value>The name of the enum display.</value>
        public string EnumDisplayName { get; set; }
    }
}
