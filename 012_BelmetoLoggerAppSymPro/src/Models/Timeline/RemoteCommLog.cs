/*
 * Represents one remote communication session on the timeline, spanning from TimeStamp for
 * DurationInSec seconds. Text lists carrier, signal strength, duration, transferred bytes and
 * software notes using localized format strings.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.LoggerApp.SymPro.Properties.Resources;
using Belmeto.PortalStrings;
using System;
using System.Collections.Generic;

#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    public class RemoteCommLog : ITimelineElement
    {
        #region Constructor
        public RemoteCommLog()
        {
        }
        #endregion
        #region Properties - Public
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.LoggerComm;
            }
        }
        public int PackageID { get; set; }
        public System.DateTime TimeStamp { get; set; }
        public int DurationInSec { get; set; }
        public int DataRxInBytes { get; set; }
        public int DataTxInBytes { get; set; }
        public byte SignalStrength { get; set; }
        public string Carrier { get; set; }
        public string SoftwareNotes { get; set; }
        public string Title
        {
            get { return this.TimeStamp.ToString(Strings.DateTimeInputFormat); }
        }
        public string Text
        {
            get
            {
                List<string> text = new List<string>();
                text.Add(String.Format(App.GetUIString(PortalString.Carrier, false), Carrier));
                text.Add(String.Format(App.GetUIString(PortalString.SignalStrength, false), SignalStrength));

                // Over 60 seconds the duration is shown as whole minutes and remaining seconds, so
                // 125 becomes 2 and 5; exactly 60 still shows as seconds.
                if (DurationInSec > 60)
                {
                    TimeSpan span = new TimeSpan(0, 0, DurationInSec);
                    // TotalMinutes is truncated to an int, so 119 seconds gives 1 minute, and
                    // Seconds gives 59.
                    string minutes = ((int)span.TotalMinutes).ToString();
                    text.Add(String.Format(App.GetUIString(PortalString.DurationMinSec, false), minutes, span.Seconds));
                }
                else
                    text.Add(String.Format(App.GetUIString(PortalString.DurationInSec, false), DurationInSec));

                // Transmitted bytes are passed before received bytes to the format string.
                text.Add(String.Format(App.GetUIString(PortalString.DataBytesRXTX, false), DataTxInBytes, DataRxInBytes));
                text.Add(App.GetUIString(PortalString.SoftwareNotes, false) + ": " + SoftwareNotes);
                return string.Join("\n", text.ToArray());
            }
        }

        public System.DateTime StartDate
        {
            get { return this.TimeStamp; }
        }

        /// <summary>
        /// The end is the start plus the stored duration, so 90 seconds after 12:00:00 gives
        /// 12:01:30; setters here and on DurationInSeconds are ignored.
        /// </summary>
        public System.DateTime EndDate
        {
            get { return this.TimeStamp.AddSeconds(this.DurationInSec); }
            set { }
        }

        /// <summary>
        /// Returns DurationInSec as a double, which keeps the span and the reported duration in
        /// step.
        /// </summary>
        public double DurationInSeconds
        {
            get { return this.DurationInSec; }
            set { }
        }
        #endregion
    }
}
