/*
 * Holds per-site automation settings as plain get/set properties, with no validation and no
 * behaviour of its own. The Boolean? and DateTime? members allow null as well as a value, so code
 * that reads them must handle three states for each flag. The class does not decide what null
 * means for any of them.
 */
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    using System;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    public class AutoActionSetting
    {
        /// <summary>
        /// Backing field for SiteNumber. The field name and the property name differ, so search for
        /// both when renaming.
        /// </summary>
        private Int32 _localSiteNumber;
        /// <summary>
        /// Nullable: it stays null until a caller assigns a start time.
        /// </summary>
        private DateTime? _AutomationStarted;
        /// <summary>
        /// This is the only plain Boolean flag, so it defaults to false instead of null.
        /// </summary>
        private Boolean _autoActionEnabled;
        /// <summary>
        /// This flag and the other Boolean? flags below keep null apart from false. The class
        /// stores whichever value it is given.
        /// </summary>
        private Boolean? _autoActionUpdateLoggerFW;
        private String _autoActionLoggerFWLocation;
        private Boolean? _autoActionUpdateiPackFW;
        private String _autoActioniPackFWLocation;
        private Boolean? _autoActionRetriveUnsentFiles;
        private Boolean? _autoActionImportFiles;
        private Boolean? _disconnectAfterAutomation;
        private String _lastAutoActionSummary;
        private DateTime? _earliestFileToRetrieveDate;

        /// <summary>
        /// Leaves every field at its default: SiteNumber 0, AutoActionEnabled false, and all
        /// nullable and string members null.
        /// </summary>
        public AutoActionSetting()
        {

        }

        public Int32 SiteNumber
        {
            get { return this._localSiteNumber; }
            set { this._localSiteNumber = value; }
        }

        public DateTime? AutomationStarted
        {
            get { return this._AutomationStarted; }
            set { this._AutomationStarted = value; }
        }

        public Boolean AutoActionEnabled
        {
            get { return this._autoActionEnabled; }
            set { this._autoActionEnabled = value; }
        }

        public Boolean? AutoActionUpdateLoggerFW
        {
            get { return this._autoActionUpdateLoggerFW; }
            set { this._autoActionUpdateLoggerFW = value; }
        }

        /// <summary>
        /// The setter stores the string as given. Nothing here checks that the location exists or
        /// is well formed.
        /// </summary>
        public String AutoActionLoggerFWLocation
        {
            get { return this._autoActionLoggerFWLocation; }
            set { this._autoActionLoggerFWLocation = value; }
        }

        public Boolean? AutoActionUpdateiPackFW
        {
            get { return this._autoActionUpdateiPackFW; }
            set { this._autoActionUpdateiPackFW = value; }
        }

        public String AutoActioniPackFWLocation
        {
            get { return this._autoActioniPackFWLocation; }
            set { this._autoActioniPackFWLocation = value; }
        }

        public Boolean? AutoActionRetriveUnsentFiles
        {
            get { return this._autoActionRetriveUnsentFiles; }
            set { this._autoActionRetriveUnsentFiles = value; }
        }

        public Boolean? AutoActionImportFiles
        {
            get { return this._autoActionImportFiles; }
            set { this._autoActionImportFiles = value; }
        }

        public Boolean? DisconnectAfterAutomation
        {
            get { return this._disconnectAfterAutomation; }
            set { this._disconnectAfterAutomation = value; }
        }

        /// <summary>
        /// The setter stores the text as given. Nothing in this class writes to it.
        /// </summary>
        public String LastAutoActionSummary
        {
            get { return this._lastAutoActionSummary; }
            set { this._lastAutoActionSummary = value; }
        }

        /// <summary>
        /// Nullable: null leaves the earliest retrieval date unset.
        /// </summary>
        public DateTime? EarliestFileToRetrieveDate
        {
            get { return this._earliestFileToRetrieveDate; }
            set { this._earliestFileToRetrieveDate = value; }
        }
    }
}
