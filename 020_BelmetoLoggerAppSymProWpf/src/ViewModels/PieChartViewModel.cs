/*
 * Collects labelled values for a pie chart and exposes the brushes used by the first three slices.
 * AddDataPoint without a brush picks one by position: the first three points take SeriesColor1 to
 * SeriesColor3, and later points take DarkGray. The four-argument overload appends the point,
 * records its brush in the matching series slot, then notifies the view that DataPoints changed.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    public class PieChartViewModel : ObservableObject
    {
        public String Title { get; set; }

        private Brush _SeriesColor1 = System.Windows.Media.Brushes.LightGray;
        private Brush _SeriesColor2 = System.Windows.Media.Brushes.Green;
        private Brush _SeriesColor3 = System.Windows.Media.Brushes.OrangeRed;


        /// <summary>
        /// Points are only appended through AddDataPoint; DataPoints hands out this same list
        /// instance.
        /// </summary>
        private readonly List<PieDataPointWithColor> _DataPoints = new List<PieDataPointWithColor>();
        public PieChartViewModel(string title)
        {
            this.Title = title;
        }

        public Brush SeriesColor1
        {
            get { return _SeriesColor1; }
        }

        public Brush SeriesColor2
        {
            get { return _SeriesColor2; }
        }

        public Brush SeriesColor3
        {
            get { return _SeriesColor3; }
        }

        public double PointValue { get; set; }

        public System.Drawing.Color Color { get; set; }

        public List<PieDataPointWithColor> DataPoints
        {
            get
            {
                return _DataPoints;
            }
        }

        public void AddDataPoint(double value, string label)
        {

            // Count + 1 is the position the new point will take. With two points stored, the next
            // gets 3 and therefore SeriesColor3 (OrangeRed unless already replaced); a fifth point
            // gets DarkGray.
            switch (_DataPoints.Count + 1)
            {
                case 1:
                    AddDataPoint(value, label, _SeriesColor1);
                    break;
                case 2:
                    AddDataPoint(value, label, _SeriesColor2);
                    break;
                case 3:
                    AddDataPoint(value, label, _SeriesColor3);
                    break;
                default:
                    AddDataPoint(value, label, System.Windows.Media.Brushes.DarkGray);
                    break;

            }

        }

        public void AddDataPoint(double value, string label, Brush color)
        {
            this.AddDataPoint(value, label, color, null);
        }

        public void AddDataPoint(double value, string label, Brush color, Object toolTip)
        {
            _DataPoints.Add(new PieDataPointWithColor(value, label, color, toolTip));

            // After the add, Count is the new point's position. The first three points store their
            // brush, so SeriesColor1 to SeriesColor3 report the brushes actually used even when a
            // caller passed a custom one; points beyond three are not recorded.
            switch (_DataPoints.Count)
            {
                case 1:
                    _SeriesColor1 = color;
                    break;
                case 2:
                    _SeriesColor2 = color;
                    break;
                case 3:
                    _SeriesColor3 = color;
                    break;
            }

            // Only DataPoints is announced; the SeriesColor properties change without raising a
            // notification of their own.
            this.RaisePropertyChanged(() => DataPoints);
        }
    }
}
