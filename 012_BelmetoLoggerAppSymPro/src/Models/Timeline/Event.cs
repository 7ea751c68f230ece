/*
 * Represents one logger event on the timeline as a single instant, because StartDate and EndDate
 * both return TimeStamp and assigning EndDate has no effect. Title is the timestamp in the app's
 * input format. Text builds a multi-line description by handing the event's class, code and
 * parameters to EventItemDetail and choosing which of its texts to show.
 */
using Belmeto.Logger.Communication;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.LoggerApp.SymPro.Properties.Resources;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using System.Collections.Generic;

#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    public class Event : ITimelineElement
    {
        #region Constructor
        public Event()
        {
        }
        #endregion
        #region Properties - Public
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.LoggerEvents;
            }
        }
        public System.DateTime TimeStamp { get; set; }
        public int PackageID { get; set; }
        public short Channel { get; set; }
        public EventClass Class { get; set; }
        public short Code { get; set; }
        public int? Param1 { get; set; }
        public int? Param2 { get; set; }
        public int? Param3 { get; set; }
        public string Title
        {
            get { return this.TimeStamp.ToString(Strings.DateTimeInputFormat); }
        }
        public string Text
        {
            get
            {
                // Add a little more detail to the Text...
                List<string> text = new List<string>();
                // The first line names the event class; a class other than Action, Fault or Info
                // adds no line here.
                switch (this.Class)
                {
                    case EventClass.Action:
                        text.Add(Belmeto.SymProCommon.Resources.Strings.TimelineActionEvent);
                        break;
                    case EventClass.Fault:
                        text.Add(Belmeto.SymProCommon.Resources.Strings.TimelineFaultEvent);
                        break;
                    case EventClass.Info:
                        text.Add(Belmeto.SymProCommon.Resources.Strings.TimelineInfoEvent);
                        break;
                }
                EventItem eventItemLocal = new EventItem();
                eventItemLocal.TimeStamp = this.TimeStamp;
                eventItemLocal.Class = this.Class;
                eventItemLocal.Code = this.Code;
                eventItemLocal.Param1 = this.Param1;
                eventItemLocal.Param2 = this.Param2;
                eventItemLocal.Param3 = this.Param3;
                // Code is cast to ushort and each present parameter to uint, while a missing
                // parameter stays null, so EventItemDetail can tell an absent parameter from zero.
                Belmeto.Logger.Export.SymphoniePro.EventItemDetail eventDetail = new Belmeto.Logger.Export.SymphoniePro.EventItemDetail(this.TimeStamp, this.Class, (ushort)this.Code, this.Param1.HasValue ? new uint?((uint)this.Param1.GetValueOrDefault()) : new uint?(), this.Param2.HasValue ? new uint?((uint)this.Param2.GetValueOrDefault()) : new uint?(), this.Param3.HasValue ? new uint?((uint)this.Param3.GetValueOrDefault()) : new uint?());
                // Only a fault with no help text gets an extra line: the summary text if there is
                // one, otherwise the raw error text. For example, a fault without help text yields
                // the class label, then the summary or error, then the event name.
                if (eventDetail.Class == EventClass.Fault && string.IsNullOrEmpty(eventDetail.HelpText))
                {
                    if (!string.IsNullOrEmpty(eventDetail.ErrorCodeSummaryText))
                        text.Add(eventDetail.ErrorCodeSummaryText);
                    else
                        text.Add(eventDetail.Error);
                }
                // Help text, when present, takes the place of the event name as the final line.
                if (!string.IsNullOrEmpty(eventDetail.HelpText))
                    text.Add(eventDetail.HelpText);
                else
                    text.Add(eventDetail.EventName);
                return string.Join("\n", text.ToArray());
            }
        }
        public System.DateTime StartDate
        {
            get { return TimeStamp; }
        }
        public System.DateTime EndDate
        {
            get { return TimeStamp; }
            // The setter is empty, so the end always follows TimeStamp.
            set { }
        }
        /// <summary>
        /// Stored independently; nothing in this class derives it from TimeStamp or EndDate.
        /// </summary>
        public double DurationInSeconds { get; set; }
        #endregion
    }
}
