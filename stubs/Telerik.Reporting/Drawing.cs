// Stands in for Telerik Reporting's drawing types (Telerik.Reporting.Drawing: Unit, SizeU, PointU,
// MarginsU, Style with its borders, font and padding, style rules and selectors): plain values that
// keep what the code sets; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Telerik.Reporting.Drawing
{
    public enum UnitType
    {
        Inch,
        Pixel,
        Point
    }

    public readonly struct Unit
    {
        public Unit(double value, UnitType type)
        {
            Value = value;
            Type = type;
        }

        public double Value { get; }

        public UnitType Type { get; }

        public static Unit Inch(double value) => new Unit(value, UnitType.Inch);

        public static Unit Pixel(double value) => new Unit(value, UnitType.Pixel);

        public static Unit Point(double value) => new Unit(value, UnitType.Point);
    }

    public readonly struct SizeU
    {
        public SizeU(Unit width, Unit height)
        {
            Width = width;
            Height = height;
        }

        public Unit Width { get; }

        public Unit Height { get; }
    }

    public readonly struct PointU
    {
        public PointU(Unit x, Unit y)
        {
            X = x;
            Y = y;
        }

        public Unit X { get; }

        public Unit Y { get; }
    }

    public readonly struct MarginsU
    {
        public MarginsU(Unit left, Unit right, Unit top, Unit bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Unit Left { get; }

        public Unit Right { get; }

        public Unit Top { get; }

        public Unit Bottom { get; }
    }

    public enum HorizontalAlign
    {
        Left,
        Center
    }

    public enum VerticalAlign
    {
        Middle
    }

    public enum BorderType
    {
        Solid
    }

    public enum LineStyle
    {
        Solid
    }

    /// <summary>One value for each side of a border or padding, and a default for all sides.</summary>
    public class Sides<T>
    {
        public T Default { get; set; }

        public T Left { get; set; }

        public T Right { get; set; }

        public T Top { get; set; }

        public T Bottom { get; set; }
    }

    public class Font
    {
        public string Name { get; set; }

        public Unit Size { get; set; }

        public bool Bold { get; set; }
    }

    public class Style
    {
        public Color BackgroundColor { get; set; }

        public Color Color { get; set; }

        public Sides<Color> BorderColor { get; } = new Sides<Color>();

        public Sides<Unit> BorderWidth { get; } = new Sides<Unit>();

        public Sides<BorderType> BorderStyle { get; } = new Sides<BorderType>();

        public Sides<Unit> Padding { get; } = new Sides<Unit>();

        public Font Font { get; } = new Font();

        public HorizontalAlign TextAlign { get; set; }

        public VerticalAlign VerticalAlign { get; set; }

        public bool Visible { get; set; } = true;

        public Color LineColor { get; set; }

        public LineStyle LineStyle { get; set; }
    }

    public interface ISelector
    {
    }

    /// <summary>Matches items of a type.</summary>
    public class TypeSelector : ISelector
    {
        public TypeSelector(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>Matches items of a type whose StyleName is the given name.</summary>
    public class StyleSelector : ISelector
    {
        public StyleSelector(Type type, string styleName)
        {
            Type = type;
            StyleName = styleName;
        }

        public Type Type { get; }

        public string StyleName { get; }
    }

    /// <summary>Matches an item that its selectors match in turn, from an ancestor down.</summary>
    public class DescendantSelector : ISelector
    {
        public List<ISelector> Selectors { get; } = new List<ISelector>();
    }

    public class StyleRule
    {
        public List<ISelector> Selectors { get; } = new List<ISelector>();

        public Style Style { get; } = new Style();
    }
}
