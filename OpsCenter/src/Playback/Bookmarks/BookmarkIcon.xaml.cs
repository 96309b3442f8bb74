/*
 * Draws a bookmark marker on the playback timeline and manages its hover tooltip, context menu and
 * edit popup. On load it walks up the parent chain to find the video cell and scrubber view
 * models, then picks which view model will host bookmark editing. Opening the tooltip, the context
 * menu or the edit popup places one shared hold that keeps the cell hover controls visible and the
 * scrubber expanded. The hold is released only when none of the three is still open. For locked
 * bookmarks it draws a bracket across the canvas with a notch at the bookmark's time, and it sets
 * HorizontalBookmarkOffset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Interaction logic for BookmarkIcon.xaml
    /// </summary>
    public partial class BookmarkIcon : UserControl, INotAutoThemed
    {
        #region Nested Type
        
        /// <summary>
        /// Identifies what is asking to release the hold. Only EditPopup may release it while the
        /// edit popup is open.
        /// </summary>
        private enum SourceTrigger { ToolTip, ContextMenu, EditPopup}

        #endregion

        #region Constants

        /// <summary>
        /// X position of the bookmark within bookmarkCanvas. DrawLockedRangeIndicator sets it: half
        /// the canvas width for an unlocked bookmark, or the notch position for a locked one.
        /// </summary>
        public static readonly DependencyProperty HorizontalBookmarkOffsetProperty = DependencyProperty.Register("HorizontalBookmarkOffset", typeof(double),
            typeof(BookmarkIcon), new FrameworkPropertyMetadata(0.0));
        /// <summary>
        /// The lock shape sizes, in layout units. The minimum drawn width is 2 × 4 = 8, and the
        /// time notch appears only when the width is at least 4 × 4 = 16.
        /// </summary>
        private static double _LOCK_LEG_HEIGHT = 10;
        private static double _LOCK_LEG_WIDTH = 4;
        private static double _LOCK_BODY_HEIGHT = 6;
        private static double _LOCK_NOTCH_WIDTH = 6;

        #endregion

        #region Public properties

        public double HorizontalBookmarkOffset
        {
            get { return (double)GetValue(HorizontalBookmarkOffsetProperty); }
            set { SetValue(HorizontalBookmarkOffsetProperty, value); }
        }

        public static readonly DependencyProperty CustomEditModePopupProperty = DependencyProperty.Register("CustomEditModePopup",
            typeof(Popup), typeof(BookmarkIcon), new FrameworkPropertyMetadata(null, CustomEditModePopupPropertyChanged));
        public Popup CustomEditModePopup
        {
            get { return (Popup)GetValue(CustomEditModePopupProperty); }
            set { SetValue(CustomEditModePopupProperty, value); }
        }

        private static void CustomEditModePopupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BookmarkIcon)?.CustomEditModePopupChanged(e);
        }

        /// <summary>
        /// Handlers are detached from the old popup here. Handlers for a new popup are attached in
        /// the Loaded handler.
        /// </summary>
        private void CustomEditModePopupChanged(DependencyPropertyChangedEventArgs e)
        {
            var newPopup = (Popup)e.NewValue;
            var oldPopup = (Popup)e.OldValue;

            if (oldPopup != null)
            {
                oldPopup.Opened -= EditBookmarkPopup_Opened;
                oldPopup.Closed -= EditBookmarkPopup_Closed;
            }

            if (newPopup != null)
            {
                //change the child popup
                popupHolder.Child = null;
            }
            else
            {
                //just in case
                popupHolder.Child = editPopup;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Found by the parent walk in the Loaded handler and cleared on unload. Either one may
        /// stay null.
        /// </summary>
        private VideoCellViewModelBase _cellViewModel;
        private PlaybackScrubberV2ViewModel _scrubberViewModel;

        /// <summary>
        /// True while the hold is in place, so the hold is placed once and released once, however
        /// many sources ask.
        /// </summary>
        private bool _keepingEverythingOpen;
        private bool _editPopupOpened;

        /// <summary>
        /// Set when the Loaded handler runs before the canvas has a width, so
        /// BookmarkCanvas_SizeChanged can draw the range later.
        /// </summary>
        private bool _updateLockedRangeIndicator;
        
        #endregion

        #region Constructors

        public BookmarkIcon()
        {
            InitializeComponent();
            // The context menu sits outside this control's visual tree. Sharing the control's name
            // scope lets names defined in this control be resolved from inside the menu.
            tooltipPanel.ContextMenu.SetValue(NameScope.NameScopeProperty, NameScope.GetNameScope(this));

            MouseRightButtonUp += BookmarkIcon_MouseRightButtonUp;
            Loaded += BookmarkIcon_Loaded;
            Unloaded += BookmarkIcon_Unloaded;
            DataContextChanged += BookmarkIcon_DataContextChanged;
            tooltipPanel.HoverContentIsVisibleChanged += tooltipPanel_HoverContentIsVisibleChanged;
        }

        #endregion

        #region Event handlers

        private void BookmarkIcon_Loaded(object sender, RoutedEventArgs e)
        {
            var parent = Parent as FrameworkElement;
            _cellViewModel = null;
            _scrubberViewModel = null;
            // The walk stops once both view models are found, at the top of the tree, or at a
            // SyncPlaybackBarView.
            while( parent != null && ( _cellViewModel == null || _scrubberViewModel == null ) )
            {
                // Falls back to TemplatedParent so the walk can leave a control template, where
                // Parent is null.
                parent = ( parent.Parent ?? parent.TemplatedParent ) as FrameworkElement;

                if( parent != null )
                {
                    if( parent is SyncPlaybackBarView )
                    {
                        //    don't get the _scrubberViewModel when inside the SyncPlaybackBarView which is down below
                        //    in the timeline, this keeps the scrubber from always being in the expanded state.
                        _scrubberViewModel = null;
                        break;
                    }

                    if( _cellViewModel == null )
                    {
                        _cellViewModel = parent.DataContext as VideoCellViewModelBase;
                    }

                    if( _scrubberViewModel == null )
                    {
                        _scrubberViewModel = parent.DataContext as PlaybackScrubberV2ViewModel;
                    }
                }
            }

            // These handlers are removed again in BookmarkIcon_Unloaded.
            if( CustomEditModePopup != null )
            {
                CustomEditModePopup.Opened += EditBookmarkPopup_Opened;
                CustomEditModePopup.Closed += EditBookmarkPopup_Closed;
            }

            // Runs after the walk because it prefers _cellViewModel and needs IsLoaded to be true.
            SetupEditBookmarkViewModel();

            // Restores hit testing in case the control was unloaded while the edit popup had it
            // turned off.
            tooltipPanel.IsHitTestVisible = true;

            // the canvas may not have been laid out yet; draw the locked range once it has a width
            if (bookmarkCanvas.ActualWidth == 0)
            {
                _updateLockedRangeIndicator = true;
            }
            else if (IsVisible)
            {
                DrawLockedRangeIndicator();
                _updateLockedRangeIndicator = false;
            }
        }

        private void BookmarkCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Draws once only: the flag is cleared even when the control is not visible.
            if (_updateLockedRangeIndicator && bookmarkCanvas.ActualWidth > 0)
            {
                if (IsLoaded && IsVisible)
                {
                    DrawLockedRangeIndicator();
                }
                _updateLockedRangeIndicator = false;
            }
        }

        private void BookmarkIcon_Unloaded(object sender, RoutedEventArgs e)
        {
            // Releases a hold left in place at unload. Otherwise the cell controls and the
            // scrubber would stay expanded after the icon is gone.
            if (_keepingEverythingOpen)
            {
                if (_scrubberViewModel != null)
                {
                    _scrubberViewModel.StayExpanded = false;
                }

                if (_cellViewModel != null)
                {
                    _cellViewModel.KeepCellHoverControlsVisible = false;
                }
            }

            _scrubberViewModel = null;
            _cellViewModel = null;
            _updateLockedRangeIndicator = false;
            if (CustomEditModePopup != null)
            {
                CustomEditModePopup.Opened -= EditBookmarkPopup_Opened;
                CustomEditModePopup.Closed -= EditBookmarkPopup_Closed;
            }
        }

        private void BookmarkIcon_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetupEditBookmarkViewModel();
        }

        private void tooltipPanel_HoverContentIsVisibleChanged(object sender, EventArgs e)
        {
            if (tooltipPanel.IsHoverContentVisible)
            {
                KeepVideoCellControlsExpandedSpecialLogic();
            }
            else
            {
                UnkeepVideoCellControlsExpandedSpecialLogic(SourceTrigger.ToolTip);
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            KeepVideoCellControlsExpandedSpecialLogic();
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            UnkeepVideoCellControlsExpandedSpecialLogic(SourceTrigger.ContextMenu);
        }

        private void KeepVideoCellControlsExpandedSpecialLogic()
        {
            // Returns early because another source has already placed the hold.
            if (_keepingEverythingOpen)
            {
                return;
            }

            if (_cellViewModel != null)
            {
                _cellViewModel.KeepCellHoverControlsVisible = true;
            }

            if (_scrubberViewModel != null)
            {
                _scrubberViewModel.StayExpanded = true;
            }

            _keepingEverythingOpen = true;
        }

        private void UnkeepVideoCellControlsExpandedSpecialLogic(SourceTrigger sourceTrigger)
        {
            if (!_keepingEverythingOpen)
            {
                return;
            }

            //the edit popup is open, it still has the "option" to leave things open
            //it checks again when it closes
            if (_editPopupOpened && sourceTrigger != SourceTrigger.EditPopup)
            {
                return;
            }

            //someone else has things open
            if (tooltipPanel.ContextMenu.IsOpen || tooltipPanel.IsHoverContentVisible)
            {
                return;
            }

            if (_scrubberViewModel != null)
            {
                _scrubberViewModel.StayExpanded = false;
            }

            if (_cellViewModel != null)
            {
                _cellViewModel.KeepCellHoverControlsVisible = false;
            }

            _keepingEverythingOpen = false;
        }

        /// <summary>
        /// set the edit viewmodel
        /// </summary>
        private void SetupEditBookmarkViewModel()
        {
            var viewModel = DataContext as BookmarkIconViewModel;
            // Also called on DataContext changes before load, so it waits until the parent walk
            // has run.
            if (viewModel == null || !IsLoaded)
            {
                return;
            }

            // The cell view model takes priority over the tab and sync bar view models.
            if (_cellViewModel != null)
            {
                viewModel.EditBookmarkViewModel = _cellViewModel;
                return;
            }

            try
            {
                // The investigation tab is tried first, then the sync playback bar. Once a view is
                // found, the method returns even if that view's DataContext is not the expected
                // type.
                var view = this.FindVisualParent<InvestigationTabView>();
                if (view != null)
                {
                    var tabVm = view.DataContext as InvestigationTabViewModel;
                    if (tabVm != null)
                    {
                        viewModel.EditBookmarkViewModel = tabVm;
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            try
            {
                var view = this.FindVisualParent<SyncPlaybackBarView>();
                if (view != null)
                {
                    var tabVm = view.DataContext as SyncPlaybackBarViewModel;
                    if (tabVm != null)
                    {
                        viewModel.EditBookmarkViewModel = tabVm;
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            Log.Debug( "Failed to locate EditBookmarkViewModel" );
        }

        /// <summary>
        /// See if the context menu has any visible items, this way it's always lined up with the anchor point correctly.
        /// Since it doesn't get opened from a standard mouse click
        /// </summary>
        public void BookmarkIcon_MouseRightButtonUp( object sender, MouseButtonEventArgs e )
        {
            // Marking the event handled stops it from bubbling. The menu is opened here only when
            // it has visible items, so an empty menu is never shown.
            e.Handled = true;

            if( tooltipPanel.ContextMenu.HasVisibleItems() )
            {
                tooltipPanel.ContextMenu.IsOpen = true;
            }
        }

        #endregion

        #region Popup Code
        private Popup EditModePopup
        {
            // The custom popup takes the place of the built-in one whenever it is set.
            get { return CustomEditModePopup ?? editPopup; }
        }
        
        /// <summary>
        /// keep videocell controls expanded while popup is open
        /// </summary>
        public void EditBookmarkPopup_Opened(object sender, EventArgs e)
        {
            // A new edit view is built on each open and dropped on close, so it always binds to
            // the current EditBookmarkViewModel.
            var v = new EditBookmarkView();
            v.DataContext = ( DataContext as BookmarkIconViewModel ).EditBookmarkViewModel;
            EditModePopup.Child = v;

            _editPopupOpened = true;
            KeepVideoCellControlsExpandedSpecialLogic();
            // Paired with DialogEnterMessage(false) on close, sent through the default messenger.
            Messenger.Default.Send(new DialogEnterMessage(true));

            // Turns off hover and clicks on the icon while editing. Close and Loaded turn them
            // back on.
            tooltipPanel.IsHitTestVisible = false;
        }

        public void EditBookmarkPopup_Closed(object sender, EventArgs e)
        {
            EditModePopup.Child = null;

            _editPopupOpened = false;
            UnkeepVideoCellControlsExpandedSpecialLogic(SourceTrigger.EditPopup);
            Messenger.Default.Send(new DialogEnterMessage(false));

            tooltipPanel.IsHitTestVisible = true;
        }

        #endregion

        #region Private helpers

        private void DrawLockedRangeIndicator()
        {
            var vm = DataContext as BookmarkIconViewModel;
            if( !( vm?.Bookmark?.IsLocked ?? false ) )
            {
                // An unlocked bookmark is centred with no bracket drawn. For example, a canvas 30
                // wide gives an offset of 15.
                HorizontalBookmarkOffset = bookmarkCanvas.ActualWidth / 2;
                return;
            }

            // Baseline indicator time marker
            double offset = HorizontalBookmarkOffset;
            double canvasWidth = bookmarkCanvas.ActualWidth;

            if( canvasWidth == 0 || canvasWidth == double.NaN )
            {
                Log.Warn( $"bookmarkCanvas ActualWidth = {canvasWidth}" );
                offset = 0;
            }

            // Draw the locked for audio portion if available
            var lockWidth = 2 * _LOCK_LEG_WIDTH;
            // The width is raised to at least 8, so both legs fit even on a tiny canvas.
            canvasWidth = Math.Max( canvasWidth, lockWidth );

            // Traces a bracket: down the left leg to y 10, up to the body line at y 6, across to
            // the right leg, down to y 10, and back up to the top.
            PointCollection thePoints = new PointCollection();
            thePoints.Add( new Point( 0, 0 ) );
            thePoints.Add( new Point( 0, _LOCK_LEG_HEIGHT ) );
            thePoints.Add( new Point( _LOCK_LEG_WIDTH, _LOCK_BODY_HEIGHT ) );
            thePoints.Add( new Point( canvasWidth - _LOCK_LEG_WIDTH, _LOCK_BODY_HEIGHT ) );
            thePoints.Add( new Point( canvasWidth, _LOCK_LEG_HEIGHT ) );
            thePoints.Add( new Point( canvasWidth, 0 ) );
            lockedRangeIndicator.Points = thePoints;

            // If the cell is too small, don't draw the marker for the time, and center the bookmark instead
            if( canvasWidth < _LOCK_LEG_WIDTH * 4 )
            {
                lockBookmarkTime.Visibility = Visibility.Collapsed;
                offset = canvasWidth / 2;
                if( canvasWidth == lockWidth )
                {
                    // At exactly 8 units the centre is 4, which this step moves to 3.
                    offset--; // align things a little bit better at minimum sizing
                }
            }
            else
            {
                try
                {
                    // Draw a notch to indicate where the bookmark is
                    var ticksPerPixel = vm.Bookmark.Lock.TimeRange.Range.Value.Ticks / canvasWidth;
                    offset = vm.Bookmark.Time.Subtract( vm.Bookmark.Lock.TimeRange.Start.Value ).Ticks / ticksPerPixel;

                    // adjust the indicator to prevent it from going off the end
                    offset = Math.Max( offset, 2 * _LOCK_NOTCH_WIDTH );
                    offset = Math.Min( offset, canvasWidth - 2 * _LOCK_NOTCH_WIDTH );

                    Canvas.SetLeft( lockBookmarkTime, offset );
                    var lockTimePoints = new PointCollection();
                    // A downward-pointing triangle 6 wide, with its tip at y 5 just above the body
                    // line, centred on the Canvas.Left set above.
                    lockTimePoints.Add( new Point( -_LOCK_NOTCH_WIDTH / 2, 0 ) );
                    lockTimePoints.Add( new Point( 0, _LOCK_BODY_HEIGHT - 1 ) );
                    lockTimePoints.Add( new Point( _LOCK_NOTCH_WIDTH / 2, 0 ) );
                    lockBookmarkTime.Points = lockTimePoints;
                    lockBookmarkTime.Visibility = Visibility.Visible;
                }
                catch( Exception ex )
                {
                    // Any failure while computing the notch, such as missing lock range values,
                    // hides the notch and centres the bookmark instead.
                    Log.DebugException( ex );
                    lockBookmarkTime.Visibility = Visibility.Collapsed;
                    HorizontalBookmarkOffset = canvasWidth / 2;
                    Log.Debug( $"IsLocked={vm?.Bookmark?.IsLocked} canvasWidth={canvasWidth} HorizontalBookmarkOffset={HorizontalBookmarkOffset}" );
                    return;
                }
            }
            // Only the small-canvas and notch paths reach here. The unlocked and failure paths set
            // the offset themselves and return.
            HorizontalBookmarkOffset = offset;
        }

        #endregion
    }
}
