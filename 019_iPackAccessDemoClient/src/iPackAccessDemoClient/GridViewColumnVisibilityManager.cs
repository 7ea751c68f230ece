/*
 * Attached property that hides GridView columns by setting their width to 0, and restores the
 * remembered width when they are shown again. Widths are kept in a static dictionary keyed by
 * column.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace iPackAccessDemoClient
{
    public class GridViewColumnVisibilityManager
    {
        private static readonly Dictionary<GridViewColumn, double> OriginalColumnWidths = new Dictionary<GridViewColumn, double>();

        /// <summary>
        /// Defaults to true, so a width is first stored only when the value changes to false.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(GridViewColumnVisibilityManager), new UIPropertyMetadata(true, OnIsVisibleChanged));

        public static bool GetIsVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsVisibleProperty, value);
        }

        /// <summary>
        /// Ignores objects that are not a GridViewColumn.
        /// </summary>
        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = d as GridViewColumn;
            if (column == null) return;

            if (!GetIsVisible(column))
            {   //hide
                // An auto-sized column has Width NaN. That value is stored and later restored, so
                // the column auto-sizes again.
                OriginalColumnWidths[column] = column.Width;
                column.Width = 0;
            }
            else
            {   //show
                // A width changed while the column was hidden is kept; only a width still at 0 is
                // restored.
                if (column.Width == 0)
                    column.Width = OriginalColumnWidths[column];
            }
        }
    }

}
