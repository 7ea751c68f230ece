/*
 * Carries a timeline's zoom state: the selected date range and the currently visible date range.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class TimelineDateChangedEventArgs : EventArgs
    {
        public DateTime ZoomSelectionStart { get; set; }
        public DateTime ZoomSelectionEnd { get; set; }
        public DateTime ZoomVisibleStart { get; set; }
        public DateTime ZoomVisibleEnd { get; set; }

    }
}
