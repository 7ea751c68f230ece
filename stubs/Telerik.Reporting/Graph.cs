// Stands in for Telerik Reporting's graph item (Telerik.Reporting: Graph, CartesianCoordinateSystem,
// GraphAxis, DateTimeScale): it keeps its data source, coordinate systems and axis scale settings
// as the code sets them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Telerik.Reporting
{
    public class Graph : DataItem
    {
        public List<GraphCoordinateSystem> CoordinateSystems { get; } = new List<GraphCoordinateSystem>();
    }

    public class GraphCoordinateSystem
    {
    }

    public class CartesianCoordinateSystem : GraphCoordinateSystem
    {
        public GraphAxis XAxis { get; set; }
    }

    public class GraphAxis
    {
        public GraphScale Scale { get; set; }
    }

    public class GraphScale
    {
    }

    public class DateTimeScale : GraphScale
    {
        public DateTime? Minimum { get; set; }

        public DateTimeScaleUnits LabelUnit { get; set; }

        public int LabelStep { get; set; }

        public DateTimeScaleUnits MajorUnit { get; set; }

        public int MajorStep { get; set; }

        public DateTimeScaleUnits MinorUnit { get; set; }

        public int MinorStep { get; set; }
    }

    public enum DateTimeScaleUnits
    {
        Minutes,
        Hours,
        Days,
        Weeks
    }
}
