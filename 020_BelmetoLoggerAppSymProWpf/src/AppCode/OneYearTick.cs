/*
 * Supplies a schedule-view tick provider whose ticks are spaced one calendar year apart, and
 * returns an empty format string for every tick.
 */
using System;
using Telerik.Windows.Controls.ScheduleView;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class OneYearTick : ITickProvider
    {
	    public string GetFormatString (IFormatProvider formatInfo, string formatString, DateTime currentStart)
	    {
		    return string.Empty;
	    }

	    public DateTime GetNextStart ( TimeSpan pixelLength, DateTime currentStart)
	    {
		    return currentStart.AddYears(1);			
	    }
    }
}
