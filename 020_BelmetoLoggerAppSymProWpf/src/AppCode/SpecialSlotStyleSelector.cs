/*
 * Gives TimelineDataSlot items their own style and leaves all other items to the base
 * schedule-view selector.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class SpecialSlotStyleSelector : ScheduleViewStyleSelector
    {
        public Style TimelineDataSlotStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container,
            ViewDefinitionBase activeViewDefinition)
        {
            if (item is TimelineDataSlot)
            {
                return this.TimelineDataSlotStyle;
            }

            // Any other item, null included, falls through to the base class's usual style
            // selection.
            return base.SelectStyle(item, container, activeViewDefinition);
        }
    }
}
