/*
 * Holds text, rotation angle and two left margins for one rotated timeline header label. An angle
 * of exactly -55 keeps leftMargin and puts Margin2 seven units right; any other angle shifts both
 * ten units left, e.g. 100 gives 90 and 97.
 */
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class TimelineHeaderItemViewModel : BaseViewModel
    {
        public TimelineHeaderItemViewModel(string text, double leftMargin, double angle)
        {
            if (angle == -55)
            {
                Margin = new Thickness(leftMargin, 0, 0, 0);
                Margin2 = new Thickness(leftMargin + 7, 0, 0, 0);
            }
            else
            {
                Margin = new Thickness(leftMargin - 10, 0, 0, 0);
                Margin2 = new Thickness(leftMargin - 3, 0, 0, 0);
            }

            Text = text;
            Angle = angle;

        }

        public Thickness Margin { get; set; }
        public Thickness Margin2 { get; set; }

        public string Text { get; set; }

        public double Angle { get; set; }
    }
}
