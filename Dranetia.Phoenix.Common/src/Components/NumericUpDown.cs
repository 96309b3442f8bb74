using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A number box: digits only, the Up and Down keys and the mouse wheel step <see cref="Value"/> by
    /// <see cref="Increment"/> within <see cref="Minimum"/> and <see cref="Maximum"/>.
    /// </summary>
    public class NumericUpDown : NumericTextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(int), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((NumericUpDown)d).ShowValue(), (d, v) => ((NumericUpDown)d).Clamp((int)v)));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(NumericUpDown), new PropertyMetadata(0, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(NumericUpDown), new PropertyMetadata(int.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register(nameof(Increment), typeof(int), typeof(NumericUpDown), new PropertyMetadata(1));

        private bool _showing;

        public NumericUpDown()
        {
            ShowValue();
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Increment
        {
            get { return (int)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(Math.Sign(e.Delta));
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int value;
            if (!_showing && int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
            {
                SetCurrentValue(ValueProperty, value);
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ShowValue();
        }

        private void Step(int direction)
        {
            var value = (long)Value + (long)direction * Increment;
            SetCurrentValue(ValueProperty, (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, value)));
            GetBindingExpression(ValueProperty)?.UpdateSource();
        }

        private object Clamp(int value)
        {
            return Math.Max(Minimum, Math.Min(Maximum, value));
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private void ShowValue()
        {
            var text = Value.ToString(CultureInfo.CurrentCulture);
            if (Text != text && !IsKeyboardFocusWithin)
            {
                _showing = true;
                Text = text;
                _showing = false;
            }
        }

        /// <summary>The range as decimals, as some views set it; setting them sets <see cref="Minimum"/> and <see cref="Maximum"/>.</summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(decimal), typeof(NumericUpDown),
                new PropertyMetadata(0m, (d, e) => ((NumericUpDown)d).Minimum = ToInt((decimal)e.NewValue)));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(decimal), typeof(NumericUpDown),
                new PropertyMetadata((decimal)int.MaxValue, (d, e) => ((NumericUpDown)d).Maximum = ToInt((decimal)e.NewValue)));

        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        private static int ToInt(decimal value) => value >= int.MaxValue ? int.MaxValue : value <= int.MinValue ? int.MinValue : (int)Math.Round(value);
    }
}
