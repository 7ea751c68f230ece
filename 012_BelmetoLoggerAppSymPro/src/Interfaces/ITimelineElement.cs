/*
 * Describes one timeline item: title, text, start and end dates, kind and duration. Only EndDate
 * and DurationInSeconds are settable.
 */
using System;
using Belmeto.LoggerApp.SymPro.Models.Timeline;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface ITimelineElement
    {
        string Title { get; }
        string Text { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; set; }
        ItemTypeEnum ItemType { get; }
        double DurationInSeconds { get; set; }
    }
}
