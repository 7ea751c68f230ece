// Stands in for Telerik's menus (RadMenu, RadMenuItem, RadContextMenu): WPF's Menu, MenuItem and
// ContextMenu with Telerik's Click, ItemClick and Opening events (RadRoutedEventHandler) and the
// attached RadContextMenu.ContextMenu, which becomes the element's own context menu.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadMenu : Menu
    {
    }

    public class RadMenuItem : MenuItem
    {
        /// <summary>Bubbles up to the menu, where RadContextMenu.ItemClick hears it.</summary>
        public static readonly new RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public static readonly DependencyProperty IsSeparatorProperty = DependencyProperty.Register(
            nameof(IsSeparator), typeof(bool), typeof(RadMenuItem), new PropertyMetadata(false));

        public new event RadRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public bool IsSeparator
        {
            get { return (bool)GetValue(IsSeparatorProperty); }
            set { SetValue(IsSeparatorProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly new DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu), new PropertyMetadata(null, OnContextMenuChanged));

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
                element.ContextMenu = (ContextMenu)e.NewValue;
        }

        /// <summary>Raised as the menu opens; a handler that sets Handled keeps it closed.</summary>
        public static readonly RoutedEvent OpeningEvent = EventManager.RegisterRoutedEvent(
            "Opening", RoutingStrategy.Direct, typeof(RadRoutedEventHandler), typeof(RadContextMenu));

        public event RadRoutedEventHandler Opening
        {
            add { AddHandler(OpeningEvent, value); }
            remove { RemoveHandler(OpeningEvent, value); }
        }

        public event RadRoutedEventHandler ItemClick
        {
            add { AddHandler(RadMenuItem.ClickEvent, value); }
            remove { RemoveHandler(RadMenuItem.ClickEvent, value); }
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            var opening = new RadRoutedEventArgs(OpeningEvent, this);
            RaiseEvent(opening);
            if (opening.Handled)
            {
                IsOpen = false;
                return;
            }
            base.OnOpened(e);
        }
    }
}
