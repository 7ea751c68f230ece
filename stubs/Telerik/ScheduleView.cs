// Stands in for the pieces of Telerik's schedule view that 020 uses: resource types and their
// resources (kept as set), the style selector base with its view definition, and the timeline's
// tick provider interface.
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
