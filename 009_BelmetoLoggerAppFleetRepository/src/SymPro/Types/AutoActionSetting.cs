/*
 * Holds one site's automation settings as plain get/set properties with no behaviour of their own.
 * The empty constructor leaves SiteNumber at zero, AutoActionEnabled at false, and every nullable
 * flag, date and string at null.
 */
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class AutoActionSetting
    {
        public AutoActionSetting()
        {
         
        }

        private Int32 siteNumber;
        public Int32 SiteNumber
        {
            get { return siteNumber; }
            set { siteNumber = value; }
        }

        /// <summary>
        /// Stays null until a start time is assigned.
        /// </summary>
        private DateTime? automationStarted;
        public DateTime? AutomationStarted
        {
            get { return automationStarted; }
            set { automationStarted = value; }
        }

        /// <summary>
        /// The master switch is a plain Boolean. The per-action switches below are nullable, so an
        /// unset (null) value is kept apart from an explicit false.
        /// </summary>
        private Boolean autoActionEnabled;
        public Boolean AutoActionEnabled
        {
            get { return autoActionEnabled; }
            set { autoActionEnabled = value; }
        }    

        private Boolean? autoActionUpdateLoggerFW;
        public Boolean? AutoActionUpdateLoggerFW
        {
            get { return autoActionUpdateLoggerFW; }
            set { autoActionUpdateLoggerFW = value; }
        }

        /// <summary>
        /// Each firmware location string sits beside its matching update flag. Nothing in this
        /// class links the two or requires a location when the flag is true.
        /// </summary>
        private String autoActionLoggerFWLocation;
        public String AutoActionLoggerFWLocation
        {
            get { return autoActionLoggerFWLocation; }
            set { autoActionLoggerFWLocation = value; }
        }

        private Boolean? autoActionUpdateiPackFW;
        public Boolean? AutoActionUpdateiPackFW
        {
            get { return autoActionUpdateiPackFW; }
            set { autoActionUpdateiPackFW = value; }
        }

        private String autoActioniPackFWLocation;
        public String AutoActioniPackFWLocation
        {
            get { return autoActioniPackFWLocation; }
            set { autoActioniPackFWLocation = value; }
        }

        private Boolean? autoActionRetriveUnsentFiles;
        public Boolean? AutoActionRetriveUnsentFiles
        {
            get { return autoActionRetriveUnsentFiles; }
            set { autoActionRetriveUnsentFiles = value; }
        }

        private Boolean? autoActionImportFiles;
        public Boolean? AutoActionImportFiles
        {
            get { return autoActionImportFiles; }
            set { autoActionImportFiles = value; }
        }

        private Boolean? disconnectAfterAutomation;
        public Boolean? DisconnectAfterAutomation
        {
            get { return disconnectAfterAutomation; }
            set { disconnectAfterAutomation = value; }
        }

        /// <summary>
        /// Free text. Nothing here limits its length or format.
        /// </summary>
        private String lastAutoActionSummary;
        public String LastAutoActionSummary
        {
            get { return lastAutoActionSummary; }
            set { lastAutoActionSummary = value; }
        }

        /// <summary>
        /// Null means no earliest date has been set.
        /// </summary>
        private DateTime? earliestFileToRetrieveDate;
        public DateTime? EarliestFileToRetrieveDate
        {
            get { return earliestFileToRetrieveDate; }
            set { earliestFileToRetrieveDate = value; }
        }
    }
}
