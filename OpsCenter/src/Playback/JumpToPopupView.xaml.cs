/*
 * Code-behind for the jump-to-time popup. It keeps the view model's Timestamp inside a permitted
 * date range, shows it in dateTimePanel, and raises GotoPosition with the chosen time converted to
 * UTC. The range comes from the Range property, or runs from a fixed start up to the current time
 * when Range is null. It is recomputed on load, on becoming visible, every two seconds while
 * visible, and when the current-time button is used. The view does not close itself: it raises
 * CloseJumpToPopup and leaves closing to whoever handles that event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Unity;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Playback
{
    /// <summary>
    /// Interaction logic for JumpToPopupView.xaml
    /// </summary>
    public partial class JumpToPopupView
    {
        public event EventHandler<DateTimeEventArgs> GotoPosition;
        public event EventHandler CloseJumpToPopup;

        #region Fields
        /// <summary>
        /// The view model is resolved from the container rather than taken from DataContext, and
        /// the Model property exposes this same instance.
        /// </summary>
        private readonly JumpToPopupViewModel _model =
            ViewModelLocator.Container.Resolve<JumpToPopupViewModel>();
        
        /// <summary>
        /// Ticks only while the popup is visible and reapplies the range each time, so when Range
        /// is null the upper bound keeps pace with the clock.
        /// </summary>
        private readonly DispatcherTimer _dateRangeUpdateTimer;
        private readonly ViewOverCellHelper _viewOverCellHelper;
        private DateTime? _minimum;
        private DateTime? _maximum;
        #endregion

        #region Constructors
        public JumpToPopupView()
        {
            InitializeComponent();
            Loaded += JumpToPopupView_Loaded; 
            Unloaded += JumpToPopupView_Unloaded;

            _dateRangeUpdateTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2)
            };

            _dateRangeUpdateTimer.Tick += (sender, e) => UpdateDateRanges();

            // Runs before any range is known, so _minimum and _maximum are still null and the
            // first clamp is skipped; the UpdateDateRanges call inside it then sets the bounds and
            // clamps the value.
            DisplayCurrentDateTime();
            _viewOverCellHelper = new ViewOverCellHelper(this);

            PreviewKeyDown += JumpToPopupView_PreviewKeyDown;
        }

        void JumpToPopupView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void JumpToPopupView_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateDateRanges();

            dateTimePanel.DisplayDate = _model.Timestamp;

            // Subscribed only once the view is loaded and removed again on unload, so the refresh
            // timer can start only while the view is in the tree.
            IsVisibleChanged += JumpToPopupView_IsVisibleChanged;
            FocusOnTimeSelector();
            _viewOverCellHelper.Setup();
        }

        private void JumpToPopupView_Unloaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged -= JumpToPopupView_IsVisibleChanged;
            _dateRangeUpdateTimer.Stop();
            _viewOverCellHelper.Cleanup();
        }

        void JumpToPopupView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                UpdateDateRanges();
                FocusOnTimeSelector();
                _dateRangeUpdateTimer.Start();
            }
            else
            {
                _dateRangeUpdateTimer.Stop();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Enter behaves like the Go button and Escape like closing. Both mark the key as handled
        /// so it is not processed again further along the route.
        /// </summary>
        private void CheckForEnterOrEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                GoButton_Click(this, e);
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseParentPopup();
            }
        }

        private void CurrentTimeButton_Click( object sender, RoutedEventArgs e )
        {
            DisplayCurrentDateTime();
        }

        private void GoButton_Click(object sender, RoutedEventArgs e)
        {
            // The close request is raised first. The timestamp is then capped at the panel's
            // Maximum and converted to UTC. For example, a local 10:05 with Maximum 10:00 is sent
            // as 10:00 local, expressed in UTC.
            CloseParentPopup();
            DateTime newPosition = _model.Timestamp;
            if (dateTimePanel.Maximum.HasValue)
            {
                if (newPosition > dateTimePanel.Maximum)
                {
                    newPosition = dateTimePanel.Maximum.Value;
                }
            }

            GotoPosition?.Invoke(this, new DateTimeEventArgs(newPosition.ToUniversalTime()));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            CloseParentPopup();
        }
        #endregion

        #region Function

        private void CloseParentPopup()
        {
            CloseJumpToPopup?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Properties
        public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register("Range", typeof(DateTimeRange), typeof(JumpToPopupView), new FrameworkPropertyMetadata(null));

        public DateTimeRange? Range
        {
            get { return (DateTimeRange?)GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }

        public JumpToPopupViewModel Model
        {
            get { return _model; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Takes local-time bounds from Range, or uses 1 Jan 2000 up to the current time when Range
        /// is null. It pushes the bounds to the panel and then clamps Timestamp into them. For
        /// example, with Range ending at 10:00 local and Timestamp at 10:05, Timestamp becomes
        /// 10:00.
        /// </summary>
        private void UpdateDateRanges()
        {
            if (Range != null)
            {
                _minimum = Range.Start.ToLocalTime();
                _maximum = Range.End.ToLocalTime();
            }
            else
            {
                _minimum = new DateTime(2000, 1, 1);
                _maximum = DateTime.Now;
            }

            dateTimePanel.Minimum = _minimum;
            dateTimePanel.Maximum = _maximum;

            if (_model.Timestamp < _minimum)
            {
                _model.Timestamp = (DateTime)_minimum;
            }
            else if (_model.Timestamp > _maximum)
            {
                _model.Timestamp = (DateTime)_maximum;
            }
        }

        /// <summary>
        /// Clamps the current time to the last known bounds (skipped while they are null) and
        /// stores it. UpdateDateRanges then refreshes the bounds and clamps again before the panel
        /// displays the value.
        /// </summary>
        private void DisplayCurrentDateTime()
        {
            var time = DateTime.Now;

            if (_minimum.HasValue && time < _minimum)
            {
                time = _minimum.Value;
            }
            else if (_maximum.HasValue && time > _maximum)
            {
                time = _maximum.Value;
            }

            _model.Timestamp = time;

            UpdateDateRanges();

            dateTimePanel.DisplayDate = _model.Timestamp;
        }

        private void FocusOnTimeSelector()
        {
            dateTimePanel.FocusTime();
        }

        #endregion

        /// <summary>
        /// Both focus handlers copy the button's new keyboard-focus state into the view model.
        /// </summary>
        private void CurrentTimeButton_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Model.IsCurrentTimeButtonKeyboardFocused = (bool)e.NewValue;
        }

        private void GoButton_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Model.IsGoButtonKeyboardFocused = (bool)e.NewValue;
        }
    }
}
