/*
 * Represents a data package on the timeline, taking its span, title and most of its text from the
 * attached File. StartDate and EndDate prefer the file's first and last data point times and fall
 * back to TimeStamp, and DurationInSeconds is derived from those two. Text lists start, end, point
 * count, size in kilobytes, event count and communication log count, one item per line.
 */
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.LoggerApp.SymPro.Properties.Resources;
using Belmeto.PortalStrings;
using System;
using System.Collections.Generic;

#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    public class Package : ITimelineElement
    {
        #region Constructor
        public Package()
        {
        }
        #endregion
        #region Properties - Public
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.LoggerData;
            }
        }
        public int PackageID { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Number { get; set; }
        public File File { get; set; }
        public int EventCount { get; set; }
        /// <summary>
        /// Delegates to the attached File, so File must be set before this is read.
        /// </summary>
        public int DataPointCount
        {
            get { return this.File.DataPointCount; }
        }
        public int RemoteCommLogCount { get; set; }
        public System.DateTime StartDate
        {
            get
            {
                // Each date falls back to TimeStamp when there is no File or when the File has no
                // time for that end.
                if (this.File != null)
                {
                    if (this.File.FirstDatapoint != null)
                    {
                        return this.File.FirstDatapoint.Value;
                    }
                }

                return this.TimeStamp;
            }
        }
        public System.DateTime EndDate
        {
            get
            {
                if (this.File != null)
                {
                    if (this.File.LastDatapoint != null)
                    {
                        return this.File.LastDatapoint.Value;
                    }
                }

                return this.TimeStamp;
            }
            // Assignments are ignored, and the end is always derived.
            set { }
        }
        public string Title
        {
            get { return this.File.FileName; }
        }
        public string Text
        {
            get
            {
                List<string> packageInfo = new List<string>();
                // Without a first data point, both the start and end lines show the package
                // TimeStamp; with one, the end line appears only when a last data point also
                // exists.
                if (this.File.FirstDatapoint == null)
                {
                    packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineStart, this.TimeStamp.ToString(Strings.DateTimeInputFormat)));
                    packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineEnd, this.TimeStamp.ToString(Strings.DateTimeInputFormat)));
                }
                else
                {
                    packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineStart, this.File.FirstDatapoint.Value.ToString(Strings.DateTimeInputFormat)));
                    if (this.File.LastDatapoint != null)
                    {
                        packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineEnd, this.File.LastDatapoint.Value.ToString(Strings.DateTimeInputFormat)));
                    }
                }
                // A count of zero uses a separate no-data message rather than showing 0.
                if (this.DataPointCount == 0)
                {
                    packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineNoDataPts));
                }
                else
                {
                    packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineDataPts, this.DataPointCount));
                }

                // Size is divided by 1000 with integer division and a missing size counts as 0, so
                // 1,500 bytes shows as 1.
                packageInfo.Add(String.Format(App.GetUIString(PortalString.FileSizeKB, false), this.File.FileSize.GetValueOrDefault() / 1000));
                packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineEvents, this.EventCount));
                packageInfo.Add(string.Format(Belmeto.SymProCommon.Resources.Strings.TimelineCommLogs, this.RemoteCommLogCount));
                
                return string.Join("\n", packageInfo.ToArray());
            }
        }

        public double DurationInSeconds
        {
            get
            {
                // A MinValue end, which only arises when the chosen end time is itself MinValue,
                // yields 0; otherwise a 10:00 start and a 10:10 end give 600.
                if (this.EndDate != DateTime.MinValue)
                {
                    return this.EndDate.Subtract(this.StartDate).TotalSeconds;
                }
                else
                {
                    return 0;
                }
            }
            // The setter is empty, so the value is always computed.
            set { }
        }
        #endregion
    }
}
