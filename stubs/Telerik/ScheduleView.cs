// Stands in for the pieces of Telerik's schedule view that 020 uses: resource types and their
// resources (kept as set), the style selector base with its view definition, categories and time
// markers (kept as set), the timeline's tick provider interface, and AddRange on collections.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class ResourceType
    {
        public ResourceType(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public ObservableCollection<Resource> Resources { get; } = new ObservableCollection<Resource>();
    }

    public class Resource
    {
        public Resource(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; set; }
    }

    public abstract class ViewDefinitionBase
    {
    }

    /// <summary>A named colour that appointments can be marked with (kept as set).</summary>
    public class Category
    {
        public Category(string categoryName, System.Windows.Media.Brush categoryBrush)
        {
            CategoryName = categoryName;
            CategoryBrush = categoryBrush;
        }

        public string CategoryName { get; set; }

        public System.Windows.Media.Brush CategoryBrush { get; set; }
    }

    public class CategoryCollection : ObservableCollection<Category>
    {
    }

    /// <summary>A named colour that marks times (kept as set).</summary>
    public class TimeMarker
    {
        public TimeMarker(string timeMarkerName, System.Windows.Media.Brush timeMarkerBrush)
        {
            TimeMarkerName = timeMarkerName;
            TimeMarkerBrush = timeMarkerBrush;
        }

        public string TimeMarkerName { get; set; }

        public System.Windows.Media.Brush TimeMarkerBrush { get; set; }
    }

    public class TimeMarkerCollection : ObservableCollection<TimeMarker>
    {
    }

    /// <summary>Adds items one by one to a collection that has no AddRange of its own.</summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this System.Collections.Generic.ICollection<T> collection, System.Collections.Generic.IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }

    /// <summary>Hands WPF's style selection on to the overload that also takes the active view.</summary>
    public class ScheduleViewStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            return SelectStyle(item, container, null);
        }

        public virtual Style SelectStyle(object item, DependencyObject container, ViewDefinitionBase activeViewDefinition)
        {
            return base.SelectStyle(item, container);
        }
    }
}

namespace Telerik.Windows.Controls.ScheduleView
{
    public interface ITickProvider
    {
        string GetFormatString(IFormatProvider formatInfo, string formatString, DateTime currentStart);

        DateTime GetNextStart(TimeSpan pixelLength, DateTime currentStart);
    }
}
