// Stands in for Telerik's chart (ChartView: RadCartesianChart, RadLegend, the axes, LineSeries,
// data point bindings, legend settings, ChartPalettes; Telerik.Charting: PieDataPoint,
// AxisLabelFitMode). The chart keeps its series and axes and draws nothing; the palettes hold
// plain colours of this stand-in's own choosing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    public class RadCartesianChart : Control
    {
        public static readonly DependencyProperty HorizontalAxisProperty = DependencyProperty.Register(
            nameof(HorizontalAxis), typeof(CartesianAxis), typeof(RadCartesianChart), new PropertyMetadata(null));

        public static readonly DependencyProperty VerticalAxisProperty = DependencyProperty.Register(
            nameof(VerticalAxis), typeof(CartesianAxis), typeof(RadCartesianChart), new PropertyMetadata(null));

        public CartesianAxis HorizontalAxis
        {
            get { return (CartesianAxis)GetValue(HorizontalAxisProperty); }
            set { SetValue(HorizontalAxisProperty, value); }
        }

        public CartesianAxis VerticalAxis
        {
            get { return (CartesianAxis)GetValue(VerticalAxisProperty); }
            set { SetValue(VerticalAxisProperty, value); }
        }

        public ObservableCollection<CartesianSeries> Series { get; } = new ObservableCollection<CartesianSeries>();

        public LegendItemCollection LegendItems { get; } = new LegendItemCollection();
    }

    public class RadLegend : Control
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            nameof(Items), typeof(LegendItemCollection), typeof(RadLegend), new PropertyMetadata(null));

        public LegendItemCollection Items
        {
            get { return (LegendItemCollection)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
    }

    public class LegendItemCollection : ObservableCollection<LegendItem>
    {
    }

    public class LegendItem
    {
        public string Title { get; set; }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianAxis : Control
    {
    }

    public class LinearAxis : CartesianAxis
    {
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(LinearAxis), new PropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty MajorStepProperty = DependencyProperty.Register(
            nameof(MajorStep), typeof(double), typeof(LinearAxis), new PropertyMetadata(0d));

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double MajorStep
        {
            get { return (double)GetValue(MajorStepProperty); }
            set { SetValue(MajorStepProperty, value); }
        }
    }

    public class CategoricalAxis : CartesianAxis
    {
        public static readonly DependencyProperty LabelFitModeProperty = DependencyProperty.Register(
            nameof(LabelFitMode), typeof(Telerik.Charting.AxisLabelFitMode), typeof(CategoricalAxis),
            new PropertyMetadata(Telerik.Charting.AxisLabelFitMode.None));

        public Telerik.Charting.AxisLabelFitMode LabelFitMode
        {
            get { return (Telerik.Charting.AxisLabelFitMode)GetValue(LabelFitModeProperty); }
            set { SetValue(LabelFitModeProperty, value); }
        }
    }

    public abstract class CartesianSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CartesianSeries), new PropertyMetadata(null));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public SeriesLegendSettings LegendSettings { get; set; }
    }

    public class LineSeries : CartesianSeries
    {
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(LineSeries), new PropertyMetadata(null));

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public DataPointBinding CategoryBinding { get; set; }

        public DataPointBinding ValueBinding { get; set; }
    }

    public class SeriesLegendSettings
    {
        public string Title { get; set; }
    }

    public abstract class DataPointBinding
    {
    }

    public class PropertyNameDataPointBinding : DataPointBinding
    {
        public PropertyNameDataPointBinding(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }
    }

    public static class ChartPalettes
    {
        public static ChartPalette Windows8 { get; } = new ChartPalette(
            Colors.SteelBlue, Colors.DarkOrange, Colors.ForestGreen, Colors.Firebrick,
            Colors.MediumPurple, Colors.SaddleBrown, Colors.HotPink, Colors.Gray);

        public static ChartPalette Arctic { get; } = new ChartPalette(
            Colors.Navy, Colors.DeepSkyBlue, Colors.Teal, Colors.CadetBlue,
            Colors.SlateBlue, Colors.LightSeaGreen, Colors.MidnightBlue, Colors.LightSlateGray);
    }

    public class ChartPalette
    {
        public ChartPalette(params Color[] colors)
        {
            foreach (var color in colors)
            {
                var brush = new SolidColorBrush(color);
                brush.Freeze();
                GlobalEntries.Add(new PaletteEntry { Fill = brush, Stroke = brush });
            }
        }

        public Collection<PaletteEntry> GlobalEntries { get; } = new Collection<PaletteEntry>();
    }

    public class PaletteEntry
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }
    }
}

namespace Telerik.Charting
{
    public enum AxisLabelFitMode
    {
        None,
        Rotate = 2
    }

    public class PieDataPoint
    {
        public double Value { get; set; }

        public object Label { get; set; }
    }
}
