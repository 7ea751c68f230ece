/*
 * Returns the same DefaultStyle for every item, container and view. ContentProperty lets XAML set
 * that style as the element's content.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    [System.Windows.Markup.ContentProperty("DefaultStyle")]
    public class SingleStyleSelector : ScheduleViewStyleSelector
    {
        public System.Windows.Style DefaultStyle { get; set; }

        public override System.Windows.Style SelectStyle(
            object item, DependencyObject container, ViewDefinitionBase activeViewDefinition)
        {
            return this.DefaultStyle;
        }
    }
}
