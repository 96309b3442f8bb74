using System;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    ///     Controls slider behavior for the playback control bar
    /// </summary>
    public partial class TimelinePlaybackScrubber : UserControl, INotifyPropertyChanged
    {
        #region Defines

        // Determines how long we will wait during a knob drag operation before we forcefully "complete" the drag.
        // Necessary due to a WPF issue: if the PositionChanged event handling that we are performing prior to the 
        // DragCompleted event handler (see note in thumb_DragDelta(..)) 
        // happens to spike the CPU at a time at which the mouse event containing the DragCompleted event is 
        // generated but the mouse is no longer moving, 
        // the event will be missed and the knob will be stuck in "drag" state.
        private System.Timers.Timer _dragCompletedTimeoutTimer = new System.Timers.Timer(1000);
        /// <summary>
        /// Trailing debounce for PositionChanged during a drag: one-shot (AutoReset false), so at
        /// most one event fires per 500 ms window no matter how many DragDelta calls arrive.
        /// </summary>
        private System.Timers.Timer _firePositionChangedDelayTimer = new System.Timers.Timer(500);

        #endregion

        #region Private Members

        // Deal with initial position creation issue here
        private bool _updateSliderKnob = true;

        // For preventing conflicting updates whilst dragging
        private bool _dragStarted;

        // For supporting clip-edit adorner drawing
        private ExportClipEditInfo _exportClipEdit;

        /// <summary>
        /// Tick value of the clip edge being trimmed (End when editing the end, otherwise Start);
        /// while set and ExportClipEdit is non-null it overrides the knob as the playback target.
        /// </summary>
        private double? _trimPosition;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised with DateTimeEventArgs whose UTC DateTime is built from the position as ticks, so
        /// Position, StartRange and EndRange are all DateTime tick counts.
        /// </summary>
        public event EventHandler PositionChanged;

        /// <summary>
        /// Raised whenever the knob is moved programmatically from Position, not on user drags.
        /// </summary>
        public event EventHandler SliderKnobPositionChanged;
        public event EventHandler<ExportClipEditEventArgs> ExportClipEditAdornerPositionChanged;

        #endregion

        #region Construction

        public TimelinePlaybackScrubber()
        {
            InitializeComponent();

            // AutoReset true keeps the timeout firing every second until a DragCompleted stops it;
            // each tick only completes the drag once the left button is up.
            _dragCompletedTimeoutTimer.AutoReset = true;
            _dragCompletedTimeoutTimer.Elapsed += _dragCompletedTimeoutTimer_Elapsed;

            _firePositionChangedDelayTimer.AutoReset = false;
            _firePositionChangedDelayTimer.Elapsed += _firePositionChangedDelayTimer_Elapsed;

            // Position changes are observed through the descriptor rather than metadata so the
            // instance handler can skip updates mid-drag; removed again in Unloaded to release
            // this reference.
            DependencyPropertyDescriptor.FromProperty(PositionProperty, typeof(TimelinePlaybackScrubber))
                .AddValueChanged(this, PositionPropertyChanged);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reference to first thumb in the slider control template
            this.Thumb = this.slider.Template.FindName("PART_Thumb", this.slider) as Thumb;

            if (Thumb != null)
            {
                // Unsubscribe first because Loaded can fire more than once (for example when
                // re-parented), which would otherwise attach the handlers twice.
                Thumb.MouseEnter -= thumb_MouseEnter;
                Thumb.DragStarted -= thumb_DragStarted;
                Thumb.DragDelta -= thumb_DragDelta;
                Thumb.DragCompleted -= thumb_DragCompleted;
                Thumb.MouseEnter += thumb_MouseEnter;
                Thumb.DragStarted += thumb_DragStarted;
                Thumb.DragDelta += thumb_DragDelta;
                Thumb.DragCompleted += thumb_DragCompleted;                
            }

            // Re-attach the Position handler removed in Unloaded; remove first to avoid doubling it.
            DependencyPropertyDescriptor.FromProperty(PositionProperty, typeof(TimelinePlaybackScrubber))
                .RemoveValueChanged(this, PositionPropertyChanged);
            DependencyPropertyDescriptor.FromProperty(PositionProperty, typeof(TimelinePlaybackScrubber))
                .AddValueChanged(this, PositionPropertyChanged);

            // Syncs the knob with any Position that was set before the template existed.
            PositionSliderKnob();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor.FromProperty(PositionProperty, typeof(TimelinePlaybackScrubber))
                .RemoveValueChanged(this, PositionPropertyChanged);
        }

        /// <summary>
        /// Callback for our when the firePositionChanged timer elapses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _firePositionChangedDelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Must be called on the WPF thread to get at "PositionChanged"
            DispatchHelper.DispatchIfNeededAsync(this, FirePositionChangedEvent);
        }

        /// <summary>
        /// Callback for our when the completedDrag timer elapses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _dragCompletedTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Must be called on the WPF thread to get at "PositionChanged"
            DispatchHelper.DispatchIfNeededAsync(this, () =>
                {
                    // Ensure that the left mouse button has been released - if we aren't dragging then
                    // we still receieve callbacks here.
                    if (Mouse.LeftButton != MouseButtonState.Pressed)
                    {
                        Log.Debug("Knob drag timeout");
                        // Explicitly invoke the drag completed event handler (which we just use again) to
                        // abort this event.
                        thumb_DragCompleted(this, null);
                    }
                });
        }

        /// <summary>
        /// Make sure the UI is updated as properties are updated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PositionPropertyChanged(object sender, EventArgs e)
        {
            // Don't update if we are in the middle of a user drag
            if (!_dragStarted)
            {
                // Skipped while dragging so an incoming, possibly stale, Position cannot yank the
                // knob away from the user's pointer.
                PositionSliderKnob();
            }
        }        

        private void PositionSliderKnob()
        {
            // Deal with initial position creation issue here
            if (this.Slider != null && _updateSliderKnob)
            {
                // Guarded by _updateSliderKnob, which is false while an export clip is being
                // edited so the knob stays put.
                this.Slider.Value = this.Position;
                FireSliderKnobPositionChangedEvent();
            }
        }

        private void KnobTooltipWrapper_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thumb != null)
            {
                // If we don't raise a seperate event, then a race condition can occur with the thumb.
                // See US23272
                MouseButtonEventArgs thumbArgs = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
                thumbArgs.RoutedEvent = UIElement.MouseLeftButtonDownEvent;
                Thumb.RaiseEvent(thumbArgs);
            }
        }

        /// <summary>
        /// Startup our knob drag logic if our Drag ball is being dragged by the mouse.
        /// <remarks>
        /// This occurs if the user clicks and holds on the timeline knob ball. We cannot find a way to catch this in the MouseEnter or MouseOver events that we
        /// register for on the knob thumb.
        /// </remarks>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            // Pressing outside the knob and sliding onto it would not start a drag by itself, so a
            // synthetic left-button-down is raised on the thumb to begin one.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // If we don't raise a seperate event, then a race condition can occur with the thumb.
                // See US23272
                MouseButtonEventArgs thumbArgs = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
                thumbArgs.RoutedEvent = UIElement.MouseLeftButtonDownEvent;
                (sender as Thumb).RaiseEvent(thumbArgs);
            }
        }

        void thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Prevent updates to UI for future Slider Position.Value events
            _dragStarted = true;
            // Public mirror of _dragStarted so bindings can react; _dragStarted also blocks the
            // Position setter.
            IsDragging = true;
            //Prime timeout to catch problems with the DragCompleted event not firing
            _dragCompletedTimeoutTimer.Start();
            Log.Debug("Knob drag started");
        }

        /// <summary>
        /// At WPF 4 there appears to be an issue with how the Point instances
        /// are published in the MouseMove event, which is what DragDelta wraps.  
        ///
        /// The issue is if your callers takes longer to complete 
        /// (than the messages are generated) then the point's X can be 
        /// "0" when it should have some value. That value comes up 
        /// later then at some point (the caller has finished) 
        /// you get the next event with the latest value.  
        ///
        /// This behavior did not occur in the previous version 
        /// of WPF (Version 3).  
        ///
        /// The problem doesn't occur otherwise since they use a 
        /// segmented queue for the input messages so you see all of them. 
        ///
        /// This is a severe problem.  Consider a case where you load 
        /// a WPF application on an old box and then drag quickly on the slider.
        /// You will miss values last. 
        ///
        /// With an exceptionally slow box you would see
        /// them *way* out of order.
        /// </summary>
        /// <param name="e"></param>
        private void thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            //Delay fire and reset timer
            if (!_firePositionChangedDelayTimer.Enabled)
            {
                // Not restarted if already running, so continuous dragging still fires every 500
                // ms instead of postponing the event until the mouse stops.
                _firePositionChangedDelayTimer.Start();
            }
            //Reset timeout to catch problems with the DragCompleted event not firing
            _dragCompletedTimeoutTimer.Stop();
            // Stop then Start restarts the one-second countdown, so the timeout only fires after a
            // second with no drag movement.
            _dragCompletedTimeoutTimer.Start();
        }

        void thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //Stop timers
            _dragCompletedTimeoutTimer.Stop();
            // Stopping the delay timer avoids a late duplicate event after the final SetPosition
            // below.
            _firePositionChangedDelayTimer.Stop();

            // Resume updates to UI for future Slider Position.Value events
            _dragStarted = false;
            // Must be cleared before SetPosition, because the Position setter ignores writes while
            // _dragStarted is true.
            IsDragging = false;

            // Updates the Position property and fires this here - rather than
            // only when the Position.Value property changes outside of our control
            // via binding.
            SetPosition(this.Slider.Value, true);
            Log.Debug("Knob drag completed");
        }

        private void SetPosition(double newPosition, bool fireEvents)
        {
            // Exact double comparison: releasing the knob where it already was raises no
            // PositionChanged.
            if (Position != newPosition)
            {
                Position = newPosition;
                if (fireEvents)
                {
                    FirePositionChangedEvent();
                }
            }
        }

        private void FirePositionChangedEvent()
        {
            if (PositionChanged != null)
            {
                try
                {
                    double pixelPosition;
                    if (_trimPosition.HasValue && ExportClipEdit != null)
                    {
                        pixelPosition = _trimPosition.Value;
                    }
                    else
                    {
                        // During a drag Position is frozen, so the live slider value is the
                        // current target.
                        pixelPosition = _dragStarted ? this.Slider.Value : Position;
                    }
                    // Convert.ToInt64 rounds to the nearest tick; a value outside the DateTime
                    // tick range throws and is only logged below.
                    var playbackTarget = new DateTime(Convert.ToInt64(pixelPosition), DateTimeKind.Utc);
                    PositionChanged(this, new DateTimeEventArgs(playbackTarget));
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        private void FireSliderKnobPositionChangedEvent()
        {
            if (SliderKnobPositionChanged != null)
            {
                try
                {
                    var playbackTarget = new DateTime(Convert.ToInt64(Position), DateTimeKind.Utc);
                    SliderKnobPositionChanged(this, new DateTimeEventArgs(playbackTarget));
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }
       
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(double), typeof(TimelinePlaybackScrubber), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));
        public double Position
        {
            get { return (double)GetValue(PositionProperty); }

            // Writes during a drag or export-clip edit are dropped silently, not queued.
            set
            {
                // Don't set if the knob is currently being dragged around - and we might overwrite an update with a lag.
                if (!_dragStarted)
                {
                    SetValue(PositionProperty, value);
                }
            }
        }

        public static readonly DependencyProperty StartRangeProperty =
            DependencyProperty.Register("StartRange", typeof(double), typeof(TimelinePlaybackScrubber), new FrameworkPropertyMetadata(0.0, 
                FrameworkPropertyMetadataOptions.AffectsArrange, StartRangePropertyChanged));

        private static void StartRangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimelinePlaybackScrubber TPS = (TimelinePlaybackScrubber)d;
            double newValue = (double)e.NewValue;
            // Only pulls the value up to a raised start; a lowered end is clamped in
            // ArrangeOverride instead.
            if (TPS.Slider != null && TPS.Slider.Value < newValue)
            {
                TPS.Slider.Value = newValue;
            }
        }
        public double StartRange
        {
            get { return (double)GetValue(StartRangeProperty); }
            set { SetValue(StartRangeProperty, value); }
        }

        public static readonly DependencyProperty EndRangeProperty =
            DependencyProperty.Register("EndRange", typeof(double), typeof(TimelinePlaybackScrubber), new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsArrange));
        public double EndRange
        {
            get { return (double)GetValue(EndRangeProperty); }
            set { SetValue(EndRangeProperty, value); }
        }

        public static readonly DependencyProperty ThumbProperty =
            DependencyProperty.Register("Thumb", typeof(Thumb), typeof(TimelinePlaybackScrubber), new FrameworkPropertyMetadata(null));
        public Thumb Thumb
        {
            get { return (Thumb)GetValue(ThumbProperty); }
            set { SetValue(ThumbProperty, value); }
        }

        public Slider Slider
        {
            get { return slider; }
        }

        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.Register("IsDragging", typeof(bool), typeof(TimelinePlaybackScrubber), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange));
        public bool IsDragging
        {
            get { return (bool)GetValue(IsDraggingProperty); }
            set { SetValue(IsDraggingProperty, value); }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName cannot be null or empty.");
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Arrange Override

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // EndRange has no change callback, so the knob is clamped here; AffectsArrange on
            // EndRange triggers this pass.
            if (slider.Value > slider.Maximum)
            {
                slider.Value = slider.Maximum;
            }

            return base.ArrangeOverride(arrangeBounds);
        }

        #endregion

        #region Helpers

        private double PixelFromDateTime(DateTime dateTime)
        {
            double inRange = this.Slider.Maximum - this.Slider.Minimum;
            // Fraction of the slider range, e.g. Minimum 1000, Maximum 3000, 2000 ticks gives 0.5;
            // a zero range divides by zero and yields NaN or infinity.
            double currentPos = (dateTime.Ticks - this.Slider.Minimum) / inRange;
            // Multiplies by the width less half the thumb, e.g. width 412, thumb 12 at 0.5 gives
            // 203 pixels.
            return (this.Slider.ActualWidth - this.Thumb.ActualWidth / 2.0) * currentPos;
        }

        #endregion

        #region Ex: Export Clip - IX-6, URS-28

        /// <summary>
        /// This property represents the export clip edit state.
        /// This is used to set the Adorner location and fire relevant events.
        /// </summary>
        public ExportClipEditInfo ExportClipEdit
        {
            get { return _exportClipEdit; }
            set
            {
                // An equal value still re-raises the adorner event so listeners refresh without
                // redrawing.
                if (!ExportClipEditInfo.IsEqual(_exportClipEdit, value))
                {
                    _exportClipEdit = value;
                    HandleExportClipEditAdorner();

                    NotifyPropertyChanged();
                }
                else
                {
                    FireExportClipEditAdornerPositionChangedEvent();
                }
            }
        }

        private void FireExportClipEditAdornerPositionChangedEvent()
        {
            ExportClipEditAdornerPositionChanged?.Invoke(this, new ExportClipEditEventArgs(ExportClipEdit));
        }

        private void HandleExportClipEditAdorner()
        {
            this.FireExportClipEditAdornerPositionChangedEvent();

            if (ExportClipEdit != null)
            {
                //During the export editing, the slider position needs to be set to the ExportClipEdit position
                _updateSliderKnob = false;
                //Prevent event firing and updating the slider position
                _dragStarted = true;

                // The one-pixel widening on each side keeps the clip edges inside the drawn
                // adorner.
                exportClipEditAdorner.DrawAdorner(
                   ExportClipEdit.ExportClipControl,
                   exportClipEditCanvas,
                   this.PixelFromDateTime(ExportClipEdit.Start) - 1,
                   this.PixelFromDateTime(ExportClipEdit.End) + 1,
                   ExportClipEdit.EditType);

                // Hidden first so a previously saved range disappears when the new edit has none.
                exportClipSavedAdorner.Visibility = Visibility.Hidden;

                if (ExportClipEdit.SavedStart.HasValue && ExportClipEdit.SavedEnd.HasValue)
                {
                    exportClipSavedAdorner.DrawAdorner(
                       ExportClipEdit.ExportClipControl,
                       exportClipEditCanvas,
                       this.PixelFromDateTime(ExportClipEdit.SavedStart.Value) - 1,
                       this.PixelFromDateTime(ExportClipEdit.SavedEnd.Value) + 1);
                }

                _trimPosition = ExportClipEdit.EditType == ExportClipEditType.END ? ExportClipEdit.End.Ticks : ExportClipEdit.Start.Ticks;
                //Reuse _firePositionChangedDelayTimer to initiate playback preview of the whole export clip on save
                //and give it a chance to finish rendering after drawing a new adorner
                if (!_firePositionChangedDelayTimer.Enabled)
                {
                    _firePositionChangedDelayTimer.Start();
                }
            }
            else
            {
                exportClipEditAdorner.Visibility = Visibility.Hidden;
                exportClipSavedAdorner.Visibility = Visibility.Hidden;

                _trimPosition = null;
                //Allow event firing to update the slider position
                _dragStarted = false;
                // Runs after _dragStarted is cleared so the setter accepts the value, and before
                // _updateSliderKnob is restored so this write does not move the knob itself.
                SetPosition(this.Slider.Value, true);
                //On the next position changed, the slider position should be updated
                _updateSliderKnob = true;
            }
        }

        #endregion
    }

    public class ExportClipEditEventArgs : EventArgs
    {
        public ExportClipEditInfo ExportClipEdit { get; private set; }
        public ExportClipEditEventArgs(ExportClipEditInfo exportClipEdit) { ExportClipEdit = exportClipEdit; }
    }
}
