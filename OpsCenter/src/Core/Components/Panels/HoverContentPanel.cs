/*
 * Shows HoverContent in a popup taken from the template part PART_popup, either after the pointer
 * rests on the panel or, in ClickMode, on a left click. Two one-shot DispatcherTimers handle the
 * delayed open and close, and _activeTimer makes sure only the latest request is pending. Pointer
 * events on the panel and on the popup start or cancel these timers, and a timer tick sets
 * IsHoverContentVisible, which raises HoverContentIsVisibleChanged. The popup uses custom
 * placement, which offers a primary spot, an optional backup spot and a mirrored fallback. When
 * the popup opens or resizes, PositionArrow compares screen rectangles to set ArrowDock,
 * ArrowOffset and IsArrowVisible, which the template can bind to.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Core.Constants;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;

namespace Dranetia.Phoenix.UI.Core.Components.Panels
{
    /// <summary>
    /// A panel that displays hover content.
    /// </summary>
    public class HoverContentPanel : ContentControl
    {
        /// <summary>
        /// Timers are built on Loaded and dropped on Unloaded. They are null before the first Load
        /// and after an Unload, and StartTimer ignores a null timer.
        /// </summary>
        private DispatcherTimer _openPopupTimer;
        private DispatcherTimer _closePopupTimer;
        /// <summary>
        /// Holds the one timer whose tick is still pending, so starting a new timer cancels the
        /// previous one. After a tick it still refers to that timer, now disabled.
        /// </summary>
        private DispatcherTimer _activeTimer;
        /// <summary>
        /// Set in OnApplyTemplate. It stays null until the template has been applied, and
        /// PopupChild relies on that.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup _popup;

        /// <summary>
        /// Identifies the <see cref="HoverContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HoverContentProperty =
            DependencyProperty.Register("HoverContent", typeof(object), typeof(HoverContentPanel), null);

        /// <summary>
        /// Identifies the <see cref="IsHoverContentVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHoverContentVisibleProperty =
            DependencyProperty.Register("IsHoverContentVisible", typeof(bool), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(false, IsHoverContentVisiblePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="HorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="VerticalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="ShowHoverContentDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHoverContentDelayProperty =
            DependencyProperty.Register("ShowHoverContentDelay", typeof(long), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(250L));

        /// <summary>
        /// Identifies the <see cref="HideHoverContentDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HideHoverContentDelayProperty =
            DependencyProperty.Register("HideHoverContentDelay", typeof(long), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(250L));

        /// <summary>
        /// Identifies the <see cref="PopupPlacement"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupPlacementProperty =
            DependencyProperty.Register("PopupPlacement", typeof(System.Windows.Controls.Primitives.PlacementMode), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(System.Windows.Controls.Primitives.PlacementMode.Top));

        /// <summary>
        /// Identifies the <see cref="BackupPopupPlacement"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackupPopupPlacementProperty =
            DependencyProperty.Register("BackupPopupPlacement", typeof(System.Windows.Controls.Primitives.PlacementMode?), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ClickMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClickModeProperty =
            DependencyProperty.Register("ClickMode", typeof(bool), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="PopupTheme"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupThemeProperty =
            DependencyProperty.Register("PopupTheme", typeof(PopupThemeType), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(PopupThemeType.WHITE));

        /// <summary>
        /// Identifies the <see cref="PopupPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupPaddingProperty =
            DependencyProperty.Register("PopupPadding", typeof(Thickness), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ArrowDock"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ArrowDockProperty =
            DependencyProperty.Register("ArrowDock", typeof(Dock), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ArrowOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ArrowOffsetProperty =
            DependencyProperty.Register("ArrowOffset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="ArrowMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ArrowMarginProperty =
            DependencyProperty.Register("ArrowMargin", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="ArrowInset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ArrowInsetProperty =
            DependencyProperty.Register("ArrowInset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="BackupHorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackupHorizontalOffsetProperty =
            DependencyProperty.Register("BackupHorizontalOffset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="BackupVerticalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackupVerticalOffsetProperty =
            DependencyProperty.Register("BackupVerticalOffset", typeof(double), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="ShowCloseButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register("ShowCloseButton", typeof(bool), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsArrowVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsArrowVisibleProperty =
            DependencyProperty.Register("IsArrowVisible", typeof(bool), typeof(HoverContentPanel),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Makes the control pick up its default template keyed on HoverContentPanel, which must
        /// contain the PART_popup part.
        /// </summary>
        static HoverContentPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HoverContentPanel), new FrameworkPropertyMetadata(typeof(HoverContentPanel)));
        }

        public RelayCommand ClosePopupCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event EventHandler<EventArgs> HoverContentIsVisibleChanged = delegate { };

        public HoverContentPanel()
        {
            ClosePopupCommand = new RelayCommand(ExecuteClosePopupCommand);
        }

        /// <summary>
        /// Handlers are attached once here, when the element is initialized, rather than on each
        /// Load, so repeated Loaded events do not attach them twice.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Loaded += HoverContentPanel_Loaded;
            Unloaded += HoverContentPanel_Unloaded;
            MouseEnter += HoverContentPanel_MouseEnter;
            MouseLeave += HoverContentPanel_MouseLeave;
            MouseLeftButtonDown += HoverContentPanel_MouseLeftButtonDown;
            MouseLeftButtonUp += HoverContentPanel_MouseLeftButtonUp;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain a Popup named PART_popup. Otherwise _popup is null and the
            // subscriptions below throw.
            _popup = Template.FindName("PART_popup", this) as System.Windows.Controls.Primitives.Popup;
            _popup.MouseEnter += Popup_MouseEnter;
            _popup.MouseLeave += Popup_MouseLeave;
            _popup.Opened += Popup_Opened;
            _popup.CustomPopupPlacementCallback = CalculatePopupPlacement;
            // Custom placement makes WPF ask CalculatePopupPlacement for positions instead of
            // applying PopupPlacement itself.
            _popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
        }

        /// <summary>
        /// In ClickMode no timers run, so the popup is simply hidden. In hover mode, any pending
        /// open or close is stopped first, so a queued open tick cannot show the popup again right
        /// after the close.
        /// </summary>
        private void ExecuteClosePopupCommand()
        {
            if (ClickMode)
            {
                IsHoverContentVisible = false;
                return;
            }

            StopTimer(_activeTimer);
            IsHoverContentVisible = false;
        }

        protected virtual void HoverContentPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Timers are rebuilt on every Load. A change to ShowHoverContentDelay or
            // HideHoverContentDelay therefore takes effect only on the next Load.
            ClearTimers();
            CreateTimers();
            FrameworkElement c = PopupChild;
            if (c != null)
            {
                // Watches the popup content's size so the arrow can be placed again when the
                // content grows or shrinks. Unloaded removes this handler, which keeps
                // subscriptions balanced across repeated Load and Unload cycles.
                c.SizeChanged += Popup_SizeChanged;
            }
        }

        private void HoverContentPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            ClearTimers();
            FrameworkElement c = PopupChild;
            if (c != null)
            {
                c.SizeChanged -= Popup_SizeChanged;
            }
        }

        /// <summary>
        /// Null while there is no template popup or when its Child is not a FrameworkElement.
        /// Callers check for null, except the close timer's tick.
        /// </summary>
        private FrameworkElement PopupChild
        {
            get
            {
                return _popup == null ? null : _popup.Child as FrameworkElement;
            }
        }

        /// <summary>
        /// In ClickMode, marking the press as handled keeps it from bubbling to parent elements.
        /// The popup then opens on the matching button-up.
        /// </summary>
        private void HoverContentPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ClickMode)
            {
                e.Handled = true;
            }
        }

        private void HoverContentPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ClickMode)
            {
                IsHoverContentVisible = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns candidate positions in order of preference, and WPF uses the first one that fits
        /// on screen. The last candidate mirrors the primary onto the opposite side of the target,
        /// with the user offset mirrored too. For example, with Top placement, popup height 100,
        /// VerticalOffset -5 and ArrowMargin 8, the primary vertical offset is -5-8-100 = -113.
        /// With a target height of 40, the Bottom fallback is 5+8+40 = 53.
        /// </summary>
        protected virtual System.Windows.Controls.Primitives.CustomPopupPlacement[] CalculatePopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            System.Windows.Controls.Primitives.CustomPopupPlacement primaryPlacement;
            System.Windows.Controls.Primitives.CustomPopupPlacement? backupPlacement = null;

            Point userOffset = new Point(HorizontalOffset, VerticalOffset);
            primaryPlacement = GetCustomPopupPlacement(PopupPlacement, popupSize, targetSize, userOffset);

            if (BackupPopupPlacement.HasValue)
            {
                Point userBackupOffset = new Point(BackupHorizontalOffset, BackupVerticalOffset);
                backupPlacement = GetCustomPopupPlacement(BackupPopupPlacement.Value, popupSize, targetSize, userBackupOffset);
            }

            var oppositePlacementMode = Opposite(PopupPlacement);
            var overlapPlacement = GetCustomPopupPlacement(oppositePlacementMode, popupSize, targetSize,
                Opposite(userOffset, oppositePlacementMode));

            return (backupPlacement.HasValue)
                ? new[] { primaryPlacement, backupPlacement.Value, overlapPlacement }
                : new[] { primaryPlacement, overlapPlacement };
        }

        /// <summary>
        /// Flips only the coordinate along the placement axis. For example, offset (6,-5) with
        /// Bottom gives (6,5). This keeps any gap on the mirrored side pointing away from the
        /// target, while the sideways shift stays as it was.
        /// </summary>
        private Point Opposite(Point p, System.Windows.Controls.Primitives.PlacementMode placementMode)
        {
            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Right:
                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    return new Point(-p.X, p.Y);

                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    return new Point(p.X, -p.Y);

                default:
                    throw new ArgumentException("PlacementMode not supported");
            }
        }

        /// <summary>
        /// Only the four side modes are supported. PopupPlacement set to any other mode makes the
        /// placement callback throw here or in the helpers below.
        /// </summary>
        private System.Windows.Controls.Primitives.PlacementMode Opposite(System.Windows.Controls.Primitives.PlacementMode placementMode)
        {
            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    return System.Windows.Controls.Primitives.PlacementMode.Right;

                case System.Windows.Controls.Primitives.PlacementMode.Right:
                    return System.Windows.Controls.Primitives.PlacementMode.Left;

                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    return System.Windows.Controls.Primitives.PlacementMode.Bottom;

                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                    return System.Windows.Controls.Primitives.PlacementMode.Top;

                default:
                    throw new ArgumentException("PlacementMode not supported");
            }
        }

        /// <summary>
        /// Combines the two axis offsets into a position relative to the target's top-left corner,
        /// tagged with the axis that matches the placement side.
        /// </summary>
        private System.Windows.Controls.Primitives.CustomPopupPlacement GetCustomPopupPlacement(System.Windows.Controls.Primitives.PlacementMode placementMode, Size popupSize, Size targetSize, Point offset)
        {
            double verticalOffset = GetCustomPopupPlacementVerticalOffset(placementMode, popupSize.Height, targetSize.Height, offset.Y);
            double horizontalOffset = GetCustomPopupPlacementHorizontalOffset(placementMode, popupSize.Width, targetSize.Width, offset.X);
            Point p = new Point(horizontalOffset, verticalOffset);
            System.Windows.Controls.Primitives.PopupPrimaryAxis primaryAxis = GetPopupPrimaryAxis(placementMode);
            return new System.Windows.Controls.Primitives.CustomPopupPlacement(p, primaryAxis);
        }

        /// <summary>
        /// Left and Right placements sit beside the target, so they use the horizontal axis. Top
        /// and Bottom use the vertical axis.
        /// </summary>
        private System.Windows.Controls.Primitives.PopupPrimaryAxis GetPopupPrimaryAxis(System.Windows.Controls.Primitives.PlacementMode placementMode)
        {
            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Right:
                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    return System.Windows.Controls.Primitives.PopupPrimaryAxis.Horizontal;

                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    return System.Windows.Controls.Primitives.PopupPrimaryAxis.Vertical;

                default:
                    throw new ArgumentException("PlacementMode not supported");
            }
        }

        /// <summary>
        /// Right adds the target width so the popup's left edge starts at the target's right edge.
        /// Left subtracts the popup width so its right edge ends at the target's left edge. For Top
        /// and Bottom, the left edges line up and only the arrow shift and user offset apply. For
        /// example, Left placement with popup width 200, offset 0 and ArrowMargin 8 gives -8-200 =
        /// -208.
        /// </summary>
        private double GetCustomPopupPlacementHorizontalOffset(System.Windows.Controls.Primitives.PlacementMode placementMode, double popupWidth, double targetWidth, double offsetWidth)
        {
            double horizontalArrowOffset = GetHorizontalOffsetToCenterArrow(placementMode);

            double offset = offsetWidth + horizontalArrowOffset;

            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Right:
                    offset += targetWidth;
                    break;
                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    offset -= popupWidth;
                    break;
            }

            return offset;
        }

        /// <summary>
        /// Side placements move the popup by ArrowMargin, away from the target, to leave space for
        /// the arrow. Top and Bottom placements move it left by ArrowInset, which lines the arrow
        /// up with the target's edge.
        /// </summary>
        private double GetHorizontalOffsetToCenterArrow(System.Windows.Controls.Primitives.PlacementMode placementMode)
        {
            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    return -ArrowInset;

                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    return -ArrowMargin;

                case System.Windows.Controls.Primitives.PlacementMode.Right:
                    return ArrowMargin;

                default:
                    throw new ArgumentException("PlacementMode not supported");
            }
        }

        /// <summary>
        /// This mirrors the horizontal case. Bottom adds the target height so the popup sits below
        /// the target, and Top subtracts the popup height so it sits above it.
        /// </summary>
        private double GetCustomPopupPlacementVerticalOffset(System.Windows.Controls.Primitives.PlacementMode placementMode, double popupHeight, double targetHeight, double offsetHeight)
        {
            double offset = offsetHeight + GetVerticalOffsetToCenterArrow(placementMode);

            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                    offset += targetHeight;
                    break;
                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    offset -= popupHeight;
                    break;
            }

            return offset;
        }

        /// <summary>
        /// Top and Bottom move the popup by ArrowMargin, away from the target. Left and Right move
        /// it up by ArrowInset.
        /// </summary>
        private double GetVerticalOffsetToCenterArrow(System.Windows.Controls.Primitives.PlacementMode placementMode)
        {
            switch (placementMode)
            {
                case System.Windows.Controls.Primitives.PlacementMode.Right:
                case System.Windows.Controls.Primitives.PlacementMode.Left:
                    return -ArrowInset;

                case System.Windows.Controls.Primitives.PlacementMode.Top:
                    return -ArrowMargin;

                case System.Windows.Controls.Primitives.PlacementMode.Bottom:
                    return ArrowMargin;

                default:
                    throw new ArgumentException("PlacementMode not supported");
            }
        }

        /// <summary>
        /// The size change arrives while layout is running. PositionArrow is deferred at Render
        /// priority so it reads screen positions after the popup has settled in its new place.
        /// </summary>
        private void Popup_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DispatcherWrapper.InvokeAsync(() =>
            {
                PositionArrow();
            }, Dispatcher, DispatcherPriority.Render);
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            PositionArrow();
        }

        /// <summary>
        /// Does nothing until both elements are loaded and have a real size. PointToScreen needs
        /// them connected to a presentation source, and a zero size would give an empty rectangle.
        /// </summary>
        private void PositionArrow()
        {
            var popupChild = PopupChild;
            if (popupChild != null &&
                IsLoaded && popupChild.IsLoaded &&
                ActualWidth > 0 && ActualHeight > 0 &&
                popupChild.ActualWidth > 0 && popupChild.ActualHeight > 0)
            {
                var pnlUL = PointToScreen(new Point(0, 0));
                var pnlLR = PointToScreen(new Point(ActualWidth, ActualHeight));
                Rect pnlRect = new Rect(pnlUL, pnlLR);

                var popupUL = popupChild.PointToScreen(new Point(0, 0));
                var popupLR = popupChild.PointToScreen(new Point(popupChild.ActualWidth, popupChild.ActualHeight));
                Rect popupRect = new Rect(popupUL, popupLR);

                // Vertical sides are tested first, so a popup placed diagonally gets its arrow on
                // the top or bottom edge. For example, a panel with top 100 and height 40 has its
                // midpoint at 120, so a popup whose bottom is at 115 counts as above, and its
                // arrow docks on its own bottom edge, facing the panel.
                if (popupRect.Bottom <= pnlRect.Top + pnlRect.Height / 2)
                {
                    Log.Debug("Above");
                    ArrowDock = Dock.Bottom;
                }
                else if (popupRect.Top >= pnlRect.Bottom - pnlRect.Height / 2)
                {
                    Log.Debug("Below");
                    ArrowDock = Dock.Top;
                }
                else if (popupRect.Right <= pnlRect.Left + pnlRect.Width / 2)
                {
                    Log.Debug("Left");
                    ArrowDock = Dock.Right;
                }
                else if (popupRect.Left >= pnlRect.Right - pnlRect.Width/2)
                {
                    Log.Debug("Right");
                    ArrowDock = Dock.Left;
                }
                else
                {
                    // The popup overlaps the panel's centre on both axes, so no side can be
                    // chosen. The arrow is hidden and ArrowOffset keeps its earlier value.
                    Log.DebugFormat2("ArrowDock Not Set; pnlRect={0}; popupRect={1}", pnlRect, popupRect);
                    IsArrowVisible = false;
                    return;
                }

                IsArrowVisible = true;
                
                SetArrowOffset(pnlRect, popupRect);
            }
        }

        /// <summary>
        /// The two ArrowInset terms cancel. The result is the distance from the popup's leading
        /// edge to the panel's leading edge on screen, with the user offset added back. For
        /// example, a panel top of 300, popup top of 250 and VerticalOffset 10 give ArrowOffset 60.
        /// </summary>
        private void SetArrowOffset(Rect pnlScreenRect, Rect popupScreenRect)
        {
            switch (ArrowDock)
            {
                case Dock.Left:
                case Dock.Right:
                    ArrowOffset = pnlScreenRect.Top - ArrowInset - (popupScreenRect.Top - VerticalOffset) + ArrowInset;
                    break;
                case Dock.Top:
                case Dock.Bottom:
                    ArrowOffset = pnlScreenRect.Left - ArrowInset - (popupScreenRect.Left - HorizontalOffset) + ArrowInset;
                    break;
                // ArrowDock only takes the four Dock members, so this branch is reached only by an
                // undefined enum value.
                default: throw new Exception("Dock not supported");
            }
        }

        private void CreateTimers()
        {
            // Delays are in milliseconds and are read only here. The open timer sets
            // IsHoverContentVisible to true, and the close timer sets it to false.
            _openPopupTimer = CreateTimer(true, TimeSpan.FromMilliseconds(ShowHoverContentDelay));
            _closePopupTimer = CreateTimer(false, TimeSpan.FromMilliseconds(HideHoverContentDelay));
        }

        private DispatcherTimer CreateTimer(bool isHoverContentVisibleValue, TimeSpan delaySpan)
        {
            DispatcherTimer newTimer = new DispatcherTimer(DispatcherPriority.Render)
            {
                Interval = delaySpan,
            };

            newTimer.Tick += (s, e) =>
            {
                (s as DispatcherTimer).IsEnabled = false;
                // The close timer does not hide the popup while the popup child reports the
                // pointer over it. This check uses screen coordinates, so it still works when the
                // popup's own MouseEnter was missed.
                if (!isHoverContentVisibleValue && PopupChild.IsMouseOver_PointToScreenMethod())
                {
                    return;
                }
                IsHoverContentVisible = isHoverContentVisibleValue;
            };

            // The timer starts disabled, and only StartTimer turns it on.
            newTimer.IsEnabled = false;
            return newTimer;
        }

        /// <summary>
        /// StopTimer stops a timer only when it is the active one. A timer that is not active has
        /// already been stopped by StartTimer, or has disabled itself, so it is simply dropped.
        /// </summary>
        private void ClearTimers()
        {
            if (_openPopupTimer != null)
            {
                StopTimer(_openPopupTimer);
                _openPopupTimer = null;
            }

            if (_closePopupTimer != null)
            {
                StopTimer(_closePopupTimer);
                _closePopupTimer = null;
            }
        }

        /// <summary>
        /// Stops the previous timer before enabling the new one, so an open and a close are never
        /// pending together. Restarting the same timer makes its interval count from zero again, so
        /// a leave followed quickly by an enter replaces the pending close with a fresh open.
        /// </summary>
        private void StartTimer(DispatcherTimer timer)
        {
            if (timer == null)
            {
                return;
            }

            if (_activeTimer != null)
            {
                _activeTimer.Stop();
            }

            timer.IsEnabled = true;
            _activeTimer = timer;
        }

        /// <summary>
        /// Stops the timer only if it is the one still tracked as active. Asking to stop a timer
        /// that is not pending leaves the other timer running.
        /// </summary>
        private void StopTimer(DispatcherTimer timer)
        {
            if (_activeTimer == timer)
            {
                _activeTimer.Stop();
                _activeTimer = null;
            }
        }

        protected virtual void HoverContentPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ClickMode)
            {
                return;
            }

            // In hover mode, this starts the open delay. If the pointer leaves before the delay
            // ends, the close timer replaces it.
            StartTimer(_openPopupTimer);
        }

        private void HoverContentPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ClickMode)
            {
                return;
            }

            StartTimer(_closePopupTimer);
        }

        /// <summary>
        /// Moving from the panel into the popup cancels the pending close, so the popup stays open
        /// while it is being used.
        /// </summary>
        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ClickMode)
            {
                return;
            }

            StopTimer(_closePopupTimer);
        }

        /// <summary>
        /// Leaving the popup starts the hide delay again. The close timer's tick still checks
        /// whether the pointer is back over the popup.
        /// </summary>
        private void Popup_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ClickMode)
            {
                return;
            }

            if (_closePopupTimer != null)
            {
                StartTimer(_closePopupTimer);
            }
        }

        private void IsHoverContentVisibleChanged()
        {
            HoverContentIsVisibleChanged(this, new EventArgs());
        }

        /// <summary>
        /// Gets or sets the content shown in the popup.
        /// </summary>
        public object HoverContent
        {
            get { return GetValue(HoverContentProperty); }
            set { SetValue(HoverContentProperty, value); }
        }

        /// <summary>
        /// The static metadata callback sends every change of the value to the instance, which
        /// raises HoverContentIsVisibleChanged.
        /// </summary>
        private static void IsHoverContentVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as HoverContentPanel;
            if (panel != null)
            {
                panel.IsHoverContentVisibleChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the popup is visible.
        /// </summary>
        public bool IsHoverContentVisible
        {
            get { return (bool)GetValue(IsHoverContentVisibleProperty); }
            set { SetValue(IsHoverContentVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal offset from the hover target.
        /// </summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical offset from the hover target.
        /// </summary>
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time to show the hover content panel after hovering.
        /// </summary>
        public long ShowHoverContentDelay
        {
            // The value is in milliseconds and is read only when timers are created on Loaded.
            get { return (long)GetValue(ShowHoverContentDelayProperty); }
            set { SetValue(ShowHoverContentDelayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time to hide the hover content panel after moving the mouse off the target.
        /// </summary>
        public long HideHoverContentDelay
        {
            // The value is in milliseconds, and changes take effect on the next Loaded event.
            get { return (long)GetValue(HideHoverContentDelayProperty); }
            set { SetValue(HideHoverContentDelayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the popup's placement.
        /// </summary>
        public System.Windows.Controls.Primitives.PlacementMode PopupPlacement
        {
            // Must be Left, Right, Top or Bottom. The opposite of this side is used as the final
            // fallback position.
            get { return (System.Windows.Controls.Primitives.PlacementMode)GetValue(PopupPlacementProperty); }
            set { SetValue(PopupPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the popup's backup placement (used if the primary placement is off screen).
        /// </summary>
        public System.Windows.Controls.Primitives.PlacementMode? BackupPopupPlacement
        {
            // When null, CalculatePopupPlacement offers only the primary position and its mirrored
            // fallback.
            get { return (System.Windows.Controls.Primitives.PlacementMode?)GetValue(BackupPopupPlacementProperty); }
            set { SetValue(BackupPopupPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the popup is visible on mouse click.  This will disable hover behavior.
        /// </summary>
        public bool ClickMode
        {
            // When true, every hover and popup pointer handler returns early and no timers are
            // started. A left click opens the popup, and ClosePopupCommand hides it.
            get { return (bool)GetValue(ClickModeProperty); }
            set { SetValue(ClickModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the popup theme of the main content area.
        /// </summary>
        public PopupThemeType PopupTheme
        {
            get { return (PopupThemeType)GetValue(PopupThemeProperty); }
            set { SetValue(PopupThemeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the popup's padding.
        /// </summary>
        public Thickness PopupPadding
        {
            get { return (Thickness)GetValue(PopupPaddingProperty); }
            set { SetValue(PopupPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the popup's arrow possition.
        /// </summary>
        public Dock ArrowDock
        {
            // Written by PositionArrow, so any value set from outside is replaced whenever the
            // popup opens or resizes.
            get { return (Dock)GetValue(ArrowDockProperty); }
            set { SetValue(ArrowDockProperty, value); }
        }

        /// <summary>
        /// Gets or sets the required offset of the arrow from top or left of the panel.  Default is none.
        /// </summary>
        public double ArrowOffset
        {
            // Written by SetArrowOffset together with ArrowDock. It is measured along the popup's
            // left edge for Top and Bottom docks, and along its top edge for Left and Right docks.
            get { return (double)GetValue(ArrowOffsetProperty); }
            set { SetValue(ArrowOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the required margin of the arrow from the sides of the panel.  Default is none.
        /// </summary>
        public double ArrowMargin
        {
            // Pushes the popup away from the target along the placement axis, on both the primary
            // and fallback positions.
            get { return (double)GetValue(ArrowMarginProperty); }
            set { SetValue(ArrowMarginProperty, value); }
        }

        /// <summary>
        /// Gets or sets the required margin of the arrow from the top, bottom, or sides of the panel.  Default is none.
        /// </summary>
        public double ArrowInset
        {
            // Shifts the popup back along the axis that runs across the placement direction, for
            // example to the left for Top and Bottom placement.
            get { return (double)GetValue(ArrowInsetProperty); }
            set { SetValue(ArrowInsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the backup horizontal offset from the hover target.
        /// </summary>
        public double BackupHorizontalOffset
        {
            get { return (double)GetValue(BackupHorizontalOffsetProperty); }
            set { SetValue(BackupHorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the backup vertical offset from the hover target.
        /// </summary>
        public double BackupVerticalOffset
        {
            get { return (double)GetValue(BackupVerticalOffsetProperty); }
            set { SetValue(BackupVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the hover content panel has a close button, which is automatically enabled for click mode.
        /// </summary>
        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the panel has an arrow pointing to the hover target.
        /// </summary>
        public bool IsArrowVisible
        {
            // Written by PositionArrow. It is set to false when the popup overlaps the panel's
            // centre on both axes.
            get { return (bool)GetValue(IsArrowVisibleProperty); }
            set { SetValue(IsArrowVisibleProperty, value); }
        }
    }
}
