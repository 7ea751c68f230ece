/*
 * Timeline element spanning a start and an end date, with empty Title and Text and an array of
 * observable point collections; DurationInSeconds is computed from the two dates.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using System;
    using System.Collections.ObjectModel;

    #nullable enable
    public class PackageSequence : ITimelineElement  
    {
        #region Constructor
        /// <summary>
        /// The parameterless constructor leaves both dates at DateTime.MinValue, which makes
        /// DurationInSeconds return 0.
        /// </summary>
        public PackageSequence()
        {
        }
        public PackageSequence(System.DateTime startDate, System.DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }
        #endregion
        #region Properties - Public
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.LoggerDataAll;
            }
        }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string Title
        {
            get { return string.Empty; }
        }
        public string Text
        {
            get { return string.Empty; }
        }
        #endregion
        #region Data Members
        /// <summary>
        /// Neither constructor sets this array, so it is null until assigned.
        /// </summary>
        public ObservableCollection<PackageDataPoint>[] DataPoints;
        #endregion

        public double DurationInSeconds
        {
            get
            {
                // A span from 00:00 to 01:00 gives 3600 seconds; the setter is ignored.
                if (this.EndDate != DateTime.MinValue)
                {
                    return this.EndDate.Subtract(this.StartDate).TotalSeconds;
                }
                else
                {
                    return 0;
                }
            }
            set { }
        }
    }
}
