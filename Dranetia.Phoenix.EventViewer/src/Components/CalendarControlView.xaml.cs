/*
 * Shows a date picker and a time-of-day picker, reports the chosen moment in UTC through
 * SelectDateTime, and asks its host to close it through CloseCalendarPopup. The
 * CalendarControlViewModel in DataContext holds the chosen date in Timestamp and the time of day
 * in TimeOnly, and GoButton_Click joins the two. Loaded and Unloaded attach and detach the key,
 * visibility and helper hooks in pairs. While the control is visible, a two-second timer keeps
 * re-running UpdateDateRanges, so the latest selectable moment follows the clock.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.EventViewer.Components
{
    /// <summary>
    /// This is the GUI-only component -- a calendar with a
    /// time-of-day selector added.
    /// </summary>
    public partial class CalendarControlView : UserControl
    {
        /// <summary>
        /// Raised only when a handler is attached, right after the close request. It carries the
        /// picked date and time converted to UTC.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> SelectDateTime;
        /// <summary>
        /// Raised by the Go button, the Close button, Enter and Escape. The control does not hide
        /// itself, so the subscriber must close whatever contains it.
        /// </summary>
        public event EventHandler CloseCalendarPopup;

        /// <summary>
        /// The default, DateTime.UtcNow, is evaluated once when the property is registered, not
        /// once per instance.
        /// </summary>
        public static readonly DependencyProperty DefaultTimestampProperty = DependencyProperty.Register(nameof(DefaultTimestamp),
                                                                                                         typeof(DateTime?), typeof(CalendarControlView),
                                                                            new PropertyMetadata(DateTime.UtcNow));
        
        public static readonly DependencyProperty TitleLabelProperty = DependencyProperty.Register(nameof(TitleLabel),
                                                                       typeof(string), typeof(CalendarControlView),
                                                                       new PropertyMetadata("Calendar"));

        public static readonly DependencyProperty GoButtonLabelProperty = DependencyProperty.Register(nameof(GoButtonLabel),
                                                                                                        typeof(string), typeof(CalendarControlView),
                                                                                                        new PropertyMetadata("Go"));

        /// <summary>
        /// Also decides which selector gets focus: if the date part is not Visible, focus goes to
        /// the time selector instead.
        /// </summary>
        public static readonly DependencyProperty DateVisibilityProperty = DependencyProperty.Register(nameof(DateVisibility),
                                                                                                        typeof(Visibility), typeof(CalendarControlView),
                                                                                                        new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty TimeVisibilityProperty = DependencyProperty.Register(nameof(TimeVisibility),
                                                                                                        typeof(Visibility), typeof(CalendarControlView),
                                                                                                        new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The timer is created stopped; CalendarControl_IsVisibleChanged starts and stops it.
        /// DisplayCurrentDateTime dereferences ViewModel, so DataContext must already hold a
        /// CalendarControlViewModel when the constructor runs.
        /// </summary>
        public CalendarControlView()
        {
            InitializeComponent();
            Loaded += CalendarControl_Loaded;
            Unloaded += CalendarControl_Unloaded;

            _dateRangeUpdateTimer = new DispatcherTimer();
            _dateRangeUpdateTimer.Interval = TimeSpan.FromSeconds(2);
            _dateRangeUpdateTimer.Tick += (sender, e) => { UpdateDateRanges(); };
            
            DisplayCurrentDateTime();

            _viewOverCellHelper = new ViewOverCellHelper(this);
        }

        /// <summary>
        /// This will be set to the initial date and time of selection (in UTC -- i.e. the value is
        /// not converted from local time to UTC, so it's equal to the timestamp of the cell clicked on).
        /// </summary>
        public DateTime? DefaultTimestamp
        {
            get => (DateTime?)GetValue(DefaultTimestampProperty);
            set => SetValue(DefaultTimestampProperty, value);
        }

        public string TitleLabel
        {
            get => (string)GetValue(TitleLabelProperty);
            set => SetValue(TitleLabelProperty, value);
        }

        public string GoButtonLabel
        {
            get => (string)GetValue(GoButtonLabelProperty);
            set => SetValue(GoButtonLabelProperty, value);
        }

        public Visibility DateVisibility
        {
            get => (Visibility)GetValue(DateVisibilityProperty);
            set => SetValue(DateVisibilityProperty, value);
        }

        public Visibility TimeVisibility
        {
            get => (Visibility)GetValue(TimeVisibilityProperty);
            set => SetValue(TimeVisibilityProperty, value);
        }

        public CalendarControlViewModel ViewModel => DataContext as CalendarControlViewModel;

        /// <summary>
        /// IsVisibleChanged is subscribed here rather than in the constructor so that Unloaded can
        /// remove it and repeated load and unload cycles do not stack handlers.
        /// </summary>
        private void CalendarControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateDateRanges();

            if (ViewModel != null)
            {
                if (DefaultTimestamp.HasValue)
                {
                    // DefaultTimestamp replaces the view-model value only when that value lies
                    // more than five seconds ahead of the local clock. For example, at 12:00:00 a
                    // Timestamp of 12:00:04 is kept, while 12:00:06 is replaced.
                    if (ViewModel.Timestamp > DateTime.Now.AddSeconds(5))
                    {
                        ViewModel.Timestamp = DefaultTimestamp.Value;
                    }
                }
            }

            IsVisibleChanged += CalendarControl_IsVisibleChanged;

            if (DateVisibility != Visibility.Visible)
            {
                FocusOnTimeSelector();
            }
            else
            {
                FocusOnDateSelector();
            }

            // Both selectors share one key handler, so Enter and Escape behave the same whichever
            // one has focus.
            dateSelector.KeyUp += CheckForEnterOrEsc;
            timeSelector.KeyUp += CheckForEnterOrEsc;
            _viewOverCellHelper.Setup();
        }

        /// <summary>
        /// Undoes each subscription made in CalendarControl_Loaded and stops the timer, so a
        /// detached control no longer refreshes its ranges.
        /// </summary>
        private void CalendarControl_Unloaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged -= CalendarControl_IsVisibleChanged;
            dateSelector.KeyUp -= CheckForEnterOrEsc;
            timeSelector.KeyUp -= CheckForEnterOrEsc;
            _dateRangeUpdateTimer.Stop();
            _viewOverCellHelper.Cleanup();
        }

        private void CalendarControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                // The timer was stopped while the control was hidden, so the Maximum values may be
                // stale; they are refreshed at once before the timer restarts.
                UpdateDateRanges();
                
                if (DateVisibility != Visibility.Visible)
                {
                    FocusOnTimeSelector();
                }
                else
                {
                    FocusOnDateSelector();
                }

                _dateRangeUpdateTimer.Start();
            }
            else
            {
                _dateRangeUpdateTimer.Stop();
            }
        }

        /// <summary>
        /// Handled is set so the key goes no further up the tree. Enter acts exactly like the Go
        /// button and Escape like the Close button.
        /// </summary>
        private void CheckForEnterOrEsc(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Return)
            {
                keyEventArgs.Handled = true;
                GoButton_Click(this, keyEventArgs);
            }
            else if (keyEventArgs.Key == Key.Escape)
            {
                keyEventArgs.Handled = true;
                CloseParentPopup();
            }
        }

        private void CurrentTimeButton_Click(object sender, RoutedEventArgs e)
        {
            DisplayCurrentDateTime();
        }

        private void GoButton_Click(object sender, RoutedEventArgs e)
        {
            // The close request is sent before the result, and the result is built only if
            // something listens to SelectDateTime.
            CloseParentPopup();

            if (SelectDateTime != null)
            {
                var dateTime = ViewModel.Timestamp;
                var t = ViewModel.TimeOnly;
                // The date comes from Timestamp and the time of day from TimeOnly, then
                // ToUniversalTime treats the result as local time. For example, Timestamp at 09:15
                // and TimeOnly at 14:30 give that day at 14:30 local, which at UTC+2 becomes 12:30
                // UTC.
                dateTime = dateTime.Date;
                dateTime = dateTime.Add(t.TimeOfDay);
                dateTime = dateTime.ToUniversalTime();

                SelectDateTime(this, new DateTimeEventArgs(dateTime));
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            CloseParentPopup();
        }

        private void CloseParentPopup()
        {
            if (CloseCalendarPopup != null)
            {
                CloseCalendarPopup(this, new EventArgs());
            }
        }

        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Runs the base preview handling first, then drops any capture the calendar still
            // holds.
            base.OnPreviewMouseUp(e);

            // Fix of Calendar CaptureMouse() bug. Without releasing mouse the Calendar is not clickable.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        private void UpdateDateRanges()
        {
            // Here we specify the range of dates available to be viewed.
            // The range I'll use is arbitrarily set between January 1, 2000 and the current day
            var start = new DateTime(2000, 1, 1);
            // The calendar's last day is today at midnight, while both selectors' Maximum is the
            // current instant, so no selector can go past now. The timer reruns this every two
            // seconds while the control is visible, so the limit keeps up with the clock.
            var end = DateTime.Now;
            var today = DateTime.Today;

            calendar.DisplayDateStart = start;
            calendar.DisplayDateEnd = today;

            dateSelector.Minimum = start;
            dateSelector.Maximum = end;

            timeSelector.Minimum = start;
            timeSelector.Maximum = end;
        }

        private void DisplayCurrentDateTime()
        {
            // now is read before UpdateDateRanges, so it can never exceed the new Maximum.
            var now = DateTime.Now;
            UpdateDateRanges();
            // Timestamp must be set before TimeOnly, because the TimeOnly setter takes its date
            // from Timestamp.
            ViewModel.Timestamp = now;
            ViewModel.TimeOnly = now;
        }

        private void FocusOnDateSelector()
        {
            dateSelector.DispatcherFocus(Dispatcher);

            // The direct Keyboard.Focus call is made only when the selector can take focus right
            // now; DispatcherFocus is called in every case.
            if (dateSelector.IsVisible && dateSelector.Focusable)
            {
                Keyboard.Focus(dateSelector);
            }
        }

        private void FocusOnTimeSelector()
        {
            timeSelector.DispatcherFocus(Dispatcher);

            if (timeSelector.IsVisible && timeSelector.Focusable)
            {
                Keyboard.Focus(timeSelector);
            }
        }

        private void CurrentTimeButton_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is the button's new IsKeyboardFocused value. Copying it into the view
            // model lets bindings there react to focus.
            ViewModel.IsCurrentTimeButtonKeyboardFocused = (bool) e.NewValue;
        }

        private void GoButton_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel.IsGoButtonKeyboardFocused = (bool) e.NewValue;
        }

        /// <summary>
        /// Runs only while the control is visible, and each tick calls UpdateDateRanges.
        /// </summary>
        private readonly DispatcherTimer _dateRangeUpdateTimer;
        /// <summary>
        /// Created once per control. Setup on each Loaded and Cleanup on each Unloaded are paired.
        /// </summary>
        private readonly ViewOverCellHelper _viewOverCellHelper;
    }
}
