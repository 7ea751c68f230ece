/*
 * Extends a Telerik pie chart data point with a brush and an optional tooltip object. Both are set
 * in the constructor along with the slice value and label.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    public class PieDataPointWithColor : PieDataPoint
    {
        #region Public Properties
        public Brush DataPointBrush { get; set; }

        public object ToolTip { get; set; }
        #endregion

        #region Constructors and Destructors
        public PieDataPointWithColor(double value, string label, Brush color)
        {
            Value = value;
            Label = label;
            this.DataPointBrush = color;
            // The three-argument overload leaves the tooltip null. Pass a tooltip object through
            // the four-argument overload instead.
            this.ToolTip = null;
        }

        public PieDataPointWithColor(double value, string label, Brush color, object toolTip)
        {
            Value = value;
            Label = label;
            this.DataPointBrush = color;
            this.ToolTip = toolTip;
        }
        #endregion
    }

}
