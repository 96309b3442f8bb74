// Stand-in for the Xceed toolkit's DateTimeUpDown and its Primitives.UpDownBase: a text box holding a date and time,
// kept between Minimum and Maximum, that the Up and Down arrow keys step by a day.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit.Primitives
{
    public abstract class UpDownBase<T> : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(T),
            typeof(UpDownBase<T>), new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).ShowValue(), (d, v) => ((UpDownBase<T>)d).Clamp((T)v)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(T),
            typeof(UpDownBase<T>), new PropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(T),
            typeof(UpDownBase<T>), new PropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public T Minimum
        {
            get => (T)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public T Maximum
        {
            get => (T)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        protected abstract T Clamp(T value);

        protected abstract void ShowValue();
    }
}

namespace Xceed.Wpf.Toolkit
{
    public class DateTimeUpDown : UpDownBase<DateTime?>
    {
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(nameof(FormatString),
            typeof(string), typeof(DateTimeUpDown), new PropertyMetadata("G", (d, e) => ((DateTimeUpDown)d).ShowValue()));

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        /// <summary>An unset Minimum or Maximum leaves that side open.</summary>
        protected override DateTime? Clamp(DateTime? value)
        {
            if (value == null)
                return null;
            if (Minimum != null && value < Minimum)
                return Minimum;
            if (Maximum != null && value > Maximum)
                return Maximum;
            return value;
        }

        protected override void ShowValue() =>
            Text = Value?.ToString(FormatString, CultureInfo.CurrentCulture) ?? string.Empty;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Up || e.Key == Key.Down) && Value != null)
            {
                Value = Value.Value.AddDays(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>Typed text that reads as a date and time becomes the value; other text shows the value again.</summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var typed))
                Value = typed;
            ShowValue();
            base.OnLostFocus(e);
        }
    }
}
