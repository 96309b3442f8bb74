using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Picks a date and a time of day: a date picker and a time box (HH:mm:ss). <see cref="DisplayDate"/> is the chosen
    /// moment, kept within <see cref="Minimum"/> and <see cref="Maximum"/> when they are set.
    /// </summary>
    public class DranetiaDateTimePanel : StackPanel
    {
        public static readonly DependencyProperty DisplayDateProperty =
            DependencyProperty.Register(nameof(DisplayDate), typeof(DateTime), typeof(DranetiaDateTimePanel),
                new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((DranetiaDateTimePanel)d).ShowDate(), (d, v) => ((DranetiaDateTimePanel)d).Clamp((DateTime)v)));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(DateTime?), typeof(DranetiaDateTimePanel),
                new PropertyMetadata(null, (d, e) => ((DranetiaDateTimePanel)d).OnRangeChanged()));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(DateTime?), typeof(DranetiaDateTimePanel),
                new PropertyMetadata(null, (d, e) => ((DranetiaDateTimePanel)d).OnRangeChanged()));

        private const string TimeFormat = "HH:mm:ss";
        private readonly DatePicker _datePicker = new DatePicker();
        private readonly TextBox _timeBox = new TextBox { MinWidth = 70 };
        private bool _showing;

        public DranetiaDateTimePanel()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(_datePicker);
            Children.Add(_timeBox);
            _datePicker.SelectedDateChanged += (s, e) => ReadInput();
            _timeBox.LostKeyboardFocus += (s, e) => ReadInput();
            ShowDate();
        }

        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        public DateTime? Minimum
        {
            get { return (DateTime?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public DateTime? Maximum
        {
            get { return (DateTime?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Moves the keyboard focus to the time box, with its text selected.
        /// </summary>
        public void FocusTime()
        {
            _timeBox.Focus();
            _timeBox.SelectAll();
        }

        private void ReadInput()
        {
            if (_showing || !_datePicker.SelectedDate.HasValue)
            {
                return;
            }
            DateTime time;
            var timeOfDay = DateTime.TryParseExact(_timeBox.Text, TimeFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out time)
                ? time.TimeOfDay
                : DisplayDate.TimeOfDay;
            SetCurrentValue(DisplayDateProperty, _datePicker.SelectedDate.Value.Date + timeOfDay);
            ShowDate();
        }

        private object Clamp(DateTime value)
        {
            if (Minimum.HasValue && value < Minimum.Value)
            {
                return Minimum.Value;
            }
            if (Maximum.HasValue && value > Maximum.Value)
            {
                return Maximum.Value;
            }
            return value;
        }

        private void OnRangeChanged()
        {
            _datePicker.DisplayDateStart = Minimum?.Date;
            _datePicker.DisplayDateEnd = Maximum?.Date;
            CoerceValue(DisplayDateProperty);
        }

        private void ShowDate()
        {
            _showing = true;
            _datePicker.SelectedDate = DisplayDate.Date;
            _timeBox.Text = DisplayDate.ToString(TimeFormat, CultureInfo.CurrentCulture);
            _showing = false;
        }
    }
}
