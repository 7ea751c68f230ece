// Stands in for Telerik's plain WPF controls that 020 uses (RadButton, RadDropDownButton,
// RadComboBox, RadWatermarkTextBox, RadBusyIndicator, RadDateTimePicker, RadDatePicker), its
// theming (StyleManager, Windows8Theme) and its ViewModelBase. Each control subclasses the nearest
// WPF control and keeps what is set; the themes change nothing.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    /// <summary>A button that shows its DropDownContent below itself while IsOpen; a click opens it.</summary>
    public class RadDropDownButton : RadButton
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            nameof(DropDownContent), typeof(object), typeof(RadDropDownButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(RadDropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        private Popup _dropDown;

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            IsOpen = true;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (RadDropDownButton)d;
            if (button._dropDown == null)
            {
                button._dropDown = new Popup { PlacementTarget = button, Placement = PlacementMode.Bottom, StaysOpen = false };
                button._dropDown.Closed += (sender, args) => button.IsOpen = false;
            }
            button._dropDown.Child = (bool)e.NewValue ? button.DropDownContent as UIElement : null;
            button._dropDown.IsOpen = button._dropDown.Child != null;
        }
    }

    public class RadComboBox : ComboBox
    {
    }

    public class RadWatermarkTextBox : TextBox
    {
    }

    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register(
            nameof(BusyContent), typeof(object), typeof(RadBusyIndicator), new PropertyMetadata(null));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }

    /// <summary>
    /// A date and time value with its allowed display range. SelectedTime is the time of day of
    /// SelectedValue; each change of SelectedValue raises SelectionChanged. The range is not
    /// enforced here: the handlers of SelectionChanged do that.
    /// </summary>
    public class RadDateTimePicker : Control
    {
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            nameof(SelectedValue), typeof(DateTime?), typeof(RadDateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(
            nameof(SelectedTime), typeof(TimeSpan?), typeof(RadDateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedTimeChanged));

        public static readonly DependencyProperty DisplayDateStartProperty = DependencyProperty.Register(
            nameof(DisplayDateStart), typeof(DateTime?), typeof(RadDateTimePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty DisplayDateEndProperty = DependencyProperty.Register(
            nameof(DisplayDateEnd), typeof(DateTime?), typeof(RadDateTimePicker), new PropertyMetadata(null));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadDateTimePicker));

        private bool _settingTime;

        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public TimeSpan? SelectedTime
        {
            get { return (TimeSpan?)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        public DateTime? DisplayDateStart
        {
            get { return (DateTime?)GetValue(DisplayDateStartProperty); }
            set { SetValue(DisplayDateStartProperty, value); }
        }

        public DateTime? DisplayDateEnd
        {
            get { return (DateTime?)GetValue(DisplayDateEndProperty); }
            set { SetValue(DisplayDateEndProperty, value); }
        }

        public CultureInfo Culture { get; set; }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (RadDateTimePicker)d;
            picker._settingTime = true;
            picker.SelectedTime = ((DateTime?)e.NewValue)?.TimeOfDay;
            picker._settingTime = false;
            picker.RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent,
                e.OldValue == null ? Array.Empty<object>() : new[] { e.OldValue },
                e.NewValue == null ? Array.Empty<object>() : new[] { e.NewValue }));
        }

        private static void OnSelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (RadDateTimePicker)d;
            if (picker._settingTime)
                return;
            var time = (TimeSpan?)e.NewValue;
            picker.SelectedValue = time.HasValue ? (picker.SelectedValue ?? DateTime.Today).Date + time.Value : picker.SelectedValue?.Date;
        }
    }

    public class RadDatePicker : RadDateTimePicker
    {
    }

    public abstract class Theme
    {
    }

    public class Windows8Theme : Theme
    {
    }

    public static class StyleManager
    {
        public static Theme ApplicationTheme { get; set; }
    }

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
