using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.ExportPlayer.Controls.Common;
using Dranetia.Phoenix.ExportPlayer.Controls.Vxd;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Messages;
using Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.ExportPlayer.Views
{
    /// <summary>
    /// Interaction logic for VxdVideoCellView.xaml
    /// </summary>
    internal partial class VxdVideoCellView : UserControl, IExportPlaybackControl
    {
        // The maximum amount of time the ctrl+c copy operation can wait for a snapshot to be taken
        // The snapshot code can hang indefinitely, so we enforce a timeout
        private static readonly int MAX_SNAPSHOT_WAIT_MS = 3000;

        #region Dependency Properties

        public static readonly DependencyProperty PlaybackManagerProperty =
            DependencyProperty.Register(nameof(PlaybackManager), typeof(IExportPlaybackManager),
                typeof(VxdVideoCellView), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty IsCameraInfoVisibleProperty =
            DependencyProperty.Register(nameof(IsCameraInfoVisible), typeof(bool), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(true, IsCameraInfoVisiblePropertyChanged));

        public static readonly DependencyProperty IsShowingAnalyticsDrawingDataOverlayProperty =
            DependencyProperty.Register(nameof(IsShowingAnalyticsDrawingDataOverlay), typeof(bool), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(true, IsShowingAnalyticsDrawingDataOverlayPropertyChanged));

        public static readonly DependencyProperty IsShowingSimpleMotionOverlayProperty =
            DependencyProperty.Register(nameof(IsShowingSimpleMotionOverlay), typeof(bool), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(true, IsShowingSimpleMotionOverlayPropertyChanged));

        public static readonly DependencyProperty IsShowingOpteraImmersivePositionIndicatorProperty =
            DependencyProperty.Register(nameof(IsShowingOpteraImmersivePositionIndicator), typeof(bool), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(/* Default */ true, IsShowingOpteraImmersivePositionIndicatorPropertyChanged));

        public static DependencyProperty DurationProperty =
            DependencyProperty.Register(nameof(Duration), typeof(TimeSpan), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });

        public static DependencyProperty PlaybackSpeedProperty =
            DependencyProperty.Register(nameof(PlaybackSpeed), typeof(double), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(1d, PlaybackSpeedPropertyChanged) { BindsTwoWayByDefault = true });

        public static DependencyProperty ExportClipFileInfoProperty =
            DependencyProperty.Register(nameof(ExportClipFileInfo), typeof(ExportClipFileInfo), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(ExportClipFileInfoChanged) { BindsTwoWayByDefault = true });

        public static DependencyProperty IsOverlayWindowOpenProperty =
            DependencyProperty.Register(nameof(IsOverlayWindowOpen), typeof(bool), typeof(VxdVideoCellView),
                new FrameworkPropertyMetadata(true, IsOverlayWindowOpenChanged) { BindsTwoWayByDefault = true });
        #endregion

        // List of all the mouse down events
        // We can't just catch the double click event because it will come 
        // after the first mouse down event, so we need to keep track of the 
        // delay between mouse down events to identify a double click
        private static readonly int _doubleClickMs = System.Windows.Forms.SystemInformation.
            DoubleClickTime;

        // Keep track of last left mouse down event, and determine if it is a double click
        private DateTime _lastLeftMouseDown;

        // If the first mouse event was the first click of a double click, then ignore the first 
        // mouse up.
        private bool _lastLeftMouseDownSkipped;

        private readonly IDispatcher _dispatcher;
        private readonly IVxdPlayer _player;
        private readonly ICommonGlobalWindowManager _globalWindowManager;
        private bool _isDigitalPtzMode;

        public VxdVideoCellView()
        {
            this.InitializeComponent();
            this.SubscribeToEvents();

            // The cell ties its cleanup to the main window's Closing event, not to Unloaded, so
            // the player keeps running for as long as the window is open. The main window must
            // exist before this control is constructed.
            Application.Current.MainWindow.Closing += this.MainWindow_Closing;

            this._dispatcher = ViewModelLocator.Container.Resolve<IDispatcher>();
            this._isDigitalPtzMode = false;

            // Create a player
            this._player = this.CreateVxdPlayer();

            // Register the player's events
            this._player.LengthChanged += this.Player_LengthChanged;
            this._player.EndReached += this.Player_EndReached;
            this._player.Paused += this.Player_Paused;
            this._player.Playing += this.Player_Playing;
            this._player.PositionChanged += this.Player_PositionChanged;
            this._player.Stopped += this.Player_Stopped;
            
            // Create a playback manager. This is outside of the view model for now because we have to create an
            // export playback control here which is a felony with MVVM
            this.PlaybackManager = ViewModelLocator.Container.Resolve<IExportPlaybackManager>(
                new ParameterOverride("exportPlaybackControl", this));
            // The unsubscribe runs first so a handler can never be attached twice if this manager
            // instance was handed out before.
            this.PlaybackManager.Seeked -= this.PlaybackManager_Seeked;
            this.PlaybackManager.Seeked += this.PlaybackManager_Seeked;

            Messenger.Default.Register<DigitalPtzModeChangedMessage>(this, DigitalPtzModeChangedMessageReceived);

            // Force an update so the singleton instance of the component can get a reference to the playback manager.
            Messenger.Default.Send(new PlaybackManagerChangedMessage());

            _globalWindowManager = ViewModelLocator.Container.Resolve<ICommonGlobalWindowManager>();
        }

        /// <summary>Update the data context to reference a reference to the player</summary>
        private void UpdateDataContext()
        {
            // This runs on both Loaded and DataContextChanged, so it must stay idempotent. Each
            // run pushes the current shared state, zoom map and manager into the view model.
            if (DataContext is VxdVideoCellViewModel viewModel)
            {
                // Set the vxd overlay panels data context to the view model. This ensures all of
                // the dependencies are resolved because the overlay panel will only point to the
                // original vxd view model until the time is changed so the context can be updated
                this.vxdOverlayPanel.DataContext = viewModel;

                // Update the view model properties so the view model can use them
                viewModel.SharedState = this.SharedState;
                viewModel.ZoomMapViewModel = this.ZoomMapViewModel;
                viewModel.PlaybackManager = this.PlaybackManager;

                // Force an update so the singleton instance of the component can get a reference to the playback manager.
                Messenger.Default.Send(new PlaybackManagerChangedMessage());
            }
        }

        /// <summary>Subscribe to all events the view needs</summary>
        private void SubscribeToEvents()
        {
            // Trigger whenever the visibility changes so the overlay can inform the VXD view model
            this.IsVisibleChanged += (s, e) => this.vxdOverlayPanel.IsHidden = !(bool) e.NewValue;

            // Trigger whenever the data context changes so the vxd view model has a reference to the
            // relevant information it needs
            this.DataContextChanged += (s, e) => this.UpdateDataContext();

            // Trigger whenever the view model is loaded so the data context can be updated
            this.Loaded += (s, e) => this.UpdateDataContext();
        }

        private static void IsOverlayWindowOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var vxdVideoCellView = (VxdVideoCellView)d;
            // Hiding the overlay panel follows the inverse of the open flag. The default of true
            // means the panel starts visible.
            vxdVideoCellView.vxdOverlayPanel.IsHidden = !(bool) e.NewValue;
        }

        private void PlaybackManager_Seeked(object sender, DateTime e)
        {
            // Seeked may be raised off the UI thread. The call is marshalled synchronously, so the
            // raising thread waits until Seek has started its await.
            Dispatcher.Invoke(() => { this.Seek(e); });
        }

        public VxdVideoCellViewModel ViewModel => this.DataContext as VxdVideoCellViewModel;

        public ZoomMapViewModel ZoomMapViewModel { get; set; }

        /// <summary>
        /// Both helpers read false when there is no view model, so PTZ stays off until a data
        /// context is set.
        /// </summary>
        private bool IsDigitalPtzAllowed => this.ViewModel?.IsDigitalPtzAllowed ?? false;
        private bool IsDigitalPtzMode => this.ViewModel?.IsDigitalPtzMode ?? false;

        protected internal IOverlayPanel OverlayPanel => this.vxdOverlayPanel;

        /// <summary>Create a vxd player and wire up the events</summary>
        private IVxdPlayer CreateVxdPlayer()
        {
            IUnityContainer container = ServiceLocator.Current.GetInstance<IUnityContainer>();

            ParameterOverride paramOverlay = new ParameterOverride("vxdOverlayPanel", this.vxdOverlayPanel);
            // The shared state is resolved with this cell's overlay panel. That means it must be
            // created after InitializeComponent, which creates vxdOverlayPanel.
            this.SharedState = container.Resolve<SharedState>(paramOverlay);

            // The player gets its own new-thread scheduler, which is why its events must be
            // dispatched back to the UI thread.
            IScheduler scheduler = container.Resolve<ISchedulerFactory>().GetNewThreadScheduler();

            return new VxdPlayer(this.SharedState, scheduler);
        }

        private SharedState SharedState { get; set; }

        public double PlaybackSpeed
        {
            get => (double) GetValue(PlaybackSpeedProperty);
            set => SetValue(PlaybackSpeedProperty, value);
        }

        public bool IsOverlayWindowOpen
        {
            get => (bool) GetValue(IsOverlayWindowOpenProperty);
            set => SetValue(IsOverlayWindowOpenProperty, value);
        }

        public IExportPlaybackManager PlaybackManager
        {
            get => (IExportPlaybackManager)GetValue(PlaybackManagerProperty);
            set => SetValue(PlaybackManagerProperty, value);
        }

        public ExportClipFileInfo ExportClipFileInfo
        {
            get => (ExportClipFileInfo) GetValue(ExportClipFileInfoProperty);
            set => SetValue(ExportClipFileInfoProperty, value);
        }

        private ExportPlaybackScrubberViewModel ScrubberViewModel => this.PlaybackManager.ScrubberViewModel;

        /// <summary>
        /// Gets or sets a value indicating whether the camera info overlay is visible
        /// </summary>
        public bool IsCameraInfoVisible
        {
            get => (bool) GetValue(IsCameraInfoVisibleProperty);
            set => SetValue(IsCameraInfoVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether analytics overlay info is visible
        /// </summary>
        public bool IsShowingAnalyticsDrawingDataOverlay
        {
            get => (bool) GetValue(IsShowingAnalyticsDrawingDataOverlayProperty);
            set => SetValue(IsShowingAnalyticsDrawingDataOverlayProperty, value);
        }

        /// <summary>Gets or sets a value indicating whether to show the simple motion overlay.</summary>
        public bool IsShowingSimpleMotionOverlay
        {
            get => (bool) GetValue(IsShowingSimpleMotionOverlayProperty);
            set => SetValue(IsShowingSimpleMotionOverlayProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Optera immersive position indicator is visible
        /// </summary>
        public bool IsShowingOpteraImmersivePositionIndicator
        {
            get => (bool) GetValue(IsShowingOpteraImmersivePositionIndicatorProperty);
            set => SetValue(IsShowingOpteraImmersivePositionIndicatorProperty, value);
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Remove a playback manager if this is the one being used.
            if (ViewModel != null)
            {
                // The manager is detached from the view model and announced before the player is
                // stopped. That way listeners drop their reference before the manager is disposed
                // at the end.
                ViewModel.PlaybackManager = null;

                // Force an update so the singleton instance of the component gets removed from this playback manager.
                Messenger.Default.Send(new PlaybackManagerChangedMessage());
            }

            // Stop the vxd and remove the event handlers
            this._player.Stop();

            this._player.LengthChanged -= this.Player_LengthChanged;
            this._player.EndReached -= this.Player_EndReached;
            this._player.Paused -= this.Player_Paused;
            this._player.Playing -= this.Player_Playing;
            this._player.PositionChanged -= this.Player_PositionChanged;
            this._player.Stopped -= this.Player_Stopped;

            this.PlaybackManager.Dispose();
        }

        private static void IsCameraInfoVisiblePropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            VxdVideoCellView vxdVideoCellView = d as VxdVideoCellView;

            // There is no type check here, unlike the sibling callbacks, so d is assumed to be
            // this view. The null check covers callbacks that fire before the constructor has
            // created the player.
            if (vxdVideoCellView._player != null)
            {
                vxdVideoCellView._player.Overlays = (bool) e.NewValue;
            }
        }

        private static void IsShowingAnalyticsDrawingDataOverlayPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is VxdVideoCellView vxdVideoCellView && vxdVideoCellView._player != null)
            {
                vxdVideoCellView._player.AnalyticsDrawingDataOverlay = (bool) e.NewValue;
            }
        }

        private static void IsShowingSimpleMotionOverlayPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is VxdVideoCellView vxdVideoCellView && vxdVideoCellView._player != null)
            {
                vxdVideoCellView._player.SimpleMotionOverlay = (bool)e.NewValue;
            }
        }

        private static void IsShowingOpteraImmersivePositionIndicatorPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is VxdVideoCellView vxdVideoCellView && vxdVideoCellView._player != null)
            {
                vxdVideoCellView._player.OpteraImmersivePositionIndicator = (bool) e.NewValue;
            }
        }

        private void Player_Stopped(object sender, EventArgs e)
        {
            // Player events arrive on the player's scheduler thread. Each one is dispatched so the
            // manager is only touched on the UI thread.
            this._dispatcher.Dispatch(() => this.PlaybackManager.OnStopped());
        }

        private void Player_PositionChanged(object sender, double e)
        {
            this._dispatcher.Dispatch(() => this.PlaybackManager.OnPositionChanged(e));
        }

        private void Player_Playing(object sender, EventArgs e)
        {
            this._dispatcher.Dispatch(() => this.PlaybackManager.OnPlaying());
        }

        private void Player_Paused(object sender, EventArgs e)
        {
            this._dispatcher.Dispatch(() => this.PlaybackManager.OnPaused());
        }

        private void Player_EndReached(object sender, EndReachedEventArgs e)
        {
            // This event can indicate playback has reached the start or end of the clip
            // Position needs to be set to 1 or 0 based on the end direction, or else the
            // scrubber can end up reporting the wrong position at the start or end of the clip.
            this._dispatcher.Dispatch(() =>
            {
                // The end notice goes out before the position update, so the manager learns
                // playback ended before it sees the clamped position.
                this.PlaybackManager.OnEndReached(e.LastPlaySpeed);

                // A non-negative last speed means playback ran forward into the end, so position
                // 1. A negative speed means it ran backward into the start, so position 0. A last
                // speed of exactly 0 counts as forward.
                double resetToPosition = e.LastPlaySpeed >= 0 ? 1 : 0;

                // When playback ends, tell the PlaybackManager what the new position is.
                this.PlaybackManager.OnPositionChanged(resetToPosition);
            });
        }

        private void Player_LengthChanged(object sender, double e)
        {
            this._dispatcher.Dispatch(() => this.PlaybackManager.OnMediaLengthChanged(e));
        }

        public TimeSpan Duration
        {
            get => (TimeSpan) GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <summary>
        /// Paused is inferred from a zero play rate rather than from the player's Paused event.
        /// </summary>
        public bool IsPaused => this._player.PlayRate == 0;

        /// <summary>Clear the view model and player.</summary>
        public void ClearClip()
        {
            if (ViewModel != null)
            {
                ViewModel.ExitDigitalPtzMode();
                ViewModel.CurrentClip = null;
            }
        }

        /// <summary>Open an exported file in the player.</summary>
        /// <param name="exportClip">Exported video information.</param>
        /// <returns>Task that when awaited gets result of opening clip.</returns>
        public async Task OpenFile(ExportClipFileInfo exportClip)
        {
            VxdPlayer vxdPlayer = this._player as VxdPlayer;

            // The current clip and digital PTZ mode are cleared on the view model before the
            // player switches files. This ensures the overlays never show the old clip against the
            // new media.
            this.ClearClip();

            await this._player.OpenClip(exportClip);

            // Update the duration to opened clip's so scrubber gets updated
            this.Duration = this.SharedState.ClipDuration;

            // This keeps the controller from the concrete player's state. If the player is not a
            // VxdPlayer, it becomes null, and the Snapshotter below is built with null.
            this.SharedState.TucsonController = vxdPlayer?.SharedState.TucsonController;

            // Create zoom map viewmodel so the map works
            this.ZoomMapViewModel = new ZoomMapViewModel();

            Snapshotter snapshotter = new Snapshotter(this.SharedState.TucsonController);
            this.ZoomMapViewModel.Snapshotter = snapshotter;

            // Set the zoom map view model in the shared state so it can use it
            this.SharedState.ZoomMapViewModel = this.ZoomMapViewModel;

            if (this.ViewModel != null)
            {
                this.ViewModel.ZoomMapViewModel = this.ZoomMapViewModel;
                // CurrentClip is assigned after ZoomMapViewModel, so anything reacting to the clip
                // change already finds the new zoom map.
                this.ViewModel.CurrentClip = exportClip;
            }

            vxdPlayer?.EnablePtz();
        }

        /// <summary>Seek to a different part of the video.</summary>
        /// <param name="dateTime">Date and time to seek to in the video.</param>
        /// <param name="pauseAfterSeek">True if video should be paused after seek.</param>
        public async void Seek(DateTime dateTime, bool pauseAfterSeek = false)
        {
            // Calculate percent to seek to
            double seekPercent = (double) (dateTime.Ticks - ScrubberViewModel.ClipStart.Ticks) /
                                 (ScrubberViewModel.ClipEnd.Ticks - ScrubberViewModel.ClipStart.Ticks);
            try
            {
                await _player.Seek(seekPercent);
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>Stops the player.</summary>
        /// <returns>Task that when when awaited gets result of operation.</returns>
        public async Task StopPlayer()
        {
            try
            {
                await this._player.Stop();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>Event for when the video is out of range. This does nothing in the VXD player</summary>
        public void OnOut()
        {
            // Does nothing because the VXD player cannot play footage outside of its exported range
        }

        /// <summary>Event for when the video is degraded. This does nothing in the VXD player</summary>
        public void OnDegraded(VideoDegradedMessage message)
        {
            // Does nothing because there is no problem playing the video shown in the vxd player
        }

        /// <summary>Event for when a stream error occurs. This does nothing in the VXD player</summary>
        public Task OnError(BasicStreamErrorMessage message)
        {
            // Does nothing because there is no problem playing the video shown in the vxd player
            return Task.Delay(0);
        }

        private void DigitalPtzModeChangedMessageReceived(DigitalPtzModeChangedMessage msg)
        {
            UpdatePlayerDigitalPtz(msg.IsDigitalPtzMode);
        }

        private void UpdatePlayerDigitalPtz(bool isDigitalPtzMode)
        {
            // Work happens only on a real change of mode, so repeated messages with the same value
            // do nothing.
            if (isDigitalPtzMode != this._isDigitalPtzMode)
            {
                if (this._player is VxdPlayer vxdPlayer)
                {
                    // This branch reads the view model's mode, not the message value, so the two
                    // must agree by the time the message arrives. Turning PTZ off is done by
                    // clearing Ptz.
                    if (this.IsDigitalPtzMode)
                    {
                        vxdPlayer.EnablePtz();
                    }
                    else
                    {
                        vxdPlayer.Ptz = null;
                    }
                }

                // The cached mode is updated even when the player is not a VxdPlayer, so a later
                // message with the same value is ignored.
                this._isDigitalPtzMode = isDigitalPtzMode;;
            }
        }

        private bool IsDoubleClick()
        {
            double deltaMs = (DateTime.Now - _lastLeftMouseDown).TotalMilliseconds;
            // Assigns both fields at once: a click that lands within the system double-click time
            // of the previous one marks itself as skipped, so the matching mouse up and any moves
            // are held back from the player. A 1 ms gap gives true, a 600 ms gap with a 500 ms
            // double-click time gives false and clears the skip flag.
            bool isDoubleClick = _lastLeftMouseDownSkipped = deltaMs < _doubleClickMs;
            // The timestamp is updated on every press, skipped or not, so each click is measured
            // against the one just before it. A triple click counts as a first click plus two
            // double-click halves.
            _lastLeftMouseDown = DateTime.Now;
            return isDoubleClick;
        }

        /// <summary>Handle mouse wheel events</summary>
        private void ContentControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A handler must be implemented so the events don't
            // get passed through to the layout and mess up the zooming
            e.Handled = true;

            this._player.OnMouseWheel(this.vxdGrid.GetSize(), e);
        }

        /// <summary>Handle left mouse down events</summary>
        private void ContentControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A handler must be implemented so the events don't
            // get passed through to the layout and mess up the zooming
            e.Handled = true;

            // Only the first click of a possible double click reaches the player. The second press
            // is swallowed here and handled by the double-click handler instead.
            if (!this.IsDoubleClick())
            {
                this._player.OnMouseLeftButtonDown(this.vxdGrid.GetSize(), e);
            }
        }

        /// <summary>Handle left mouse up events</summary>
        private void ContentControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A handler must be implemented so the events don't
            // get passed through to the layout and mess up the zooming
            e.Handled = true;

            // The skip flag from the last press decides whether the release is forwarded. This
            // keeps the player from seeing an up without a matching down.
            if (!this._lastLeftMouseDownSkipped)
            {
                this._player.OnMouseLeftButtonUp(this.vxdGrid.GetSize(), e);
            }
        }

        /// <summary>Handle mouse move events</summary>
        private void ContentControl_MouseMove(object sender, MouseEventArgs e)
        {
            // A handler must be implemented so the events don't
            // get passed through to the layout and mess up the zooming
            e.Handled = true;

            // Moves are held back for as long as the last press was a double-click half. The next
            // single press clears the flag and moves flow again.
            if (!this._lastLeftMouseDownSkipped)
            {
                this._player.OnMouseMove(this.vxdGrid.GetSize(), e);
            }
        }

        /// <summary>Handle mouse double click events</summary>
        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A handler must be implemented so the events don't
            // get passed through to the layout and mess up the zooming
            e.Handled = true;
            // WPF raises the double click after the second mouse down, so the flag is set here as
            // well. That way the trailing mouse up and moves are not forwarded after the player
            // handles the double click.
            this._lastLeftMouseDownSkipped = true;

            this._player.OnMouseDoubleClick(this.vxdGrid.GetSize(), e);
        }

        /// <summary>
        /// This is async void inside a property callback. Exceptions are caught and logged so a
        /// failed play or pause cannot crash the dispatcher.
        /// </summary>
        private static async void PlaybackSpeedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                IVxdPlayer vxdPlayer = ((VxdVideoCellView) d)._player;
                double playbackSpeed = (double)e.NewValue;

                // A speed of exactly 0 means pause. Any other value, including a negative one, is
                // passed to Play as the rate.
                if (playbackSpeed == 0)
                {
                    await vxdPlayer.Pause();
                }
                else
                {
                    await vxdPlayer.Play(playbackSpeed);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private static void ExportClipFileInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting the clip to null does not clear the player; only a non-null value opens a
            // file. The open runs without being awaited, so the setter returns before the clip is
            // loaded.
            if (e.NewValue != null)
            {
                ((VxdVideoCellView) d).OpenFile((ExportClipFileInfo) e.NewValue).RunAsync();
            }
        }

        /// <summary>Step the media forward by one frame.</summary>
        public void StepForward()
        {
            this._player.StepForward();
        }

        /// <summary>Step the media backward by one frame.</summary>
        public void StepBackward()
        {
            this._player.StepBackward();
        }

        /// <summary>Take a snapshot of the current video.</summary>
        /// <param name="cancelTok">Token to cancel the snapshot.</param>
        /// <returns>Task that when awaited gets snapshot taken or null on error.</returns>
        public Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelTok)
        {
            return this._player.TakeSnapshot(cancelTok);
        }

        private bool _snapshotInProgress;

        /// <summary>
        ///     Handle the snapshot button being clicked. Save the snapshot and launch an image viewer to view the snapshot.
        /// </summary>
        /// <param name="sender">Object that is calling the event handler.</param>
        /// <param name="e">Event arguments.</param>
        private async void SnapShotButton_Click(object sender, RoutedEventArgs e)
        {
            // Dont allow another snapshot to be taken until the current one is finished.
            if (_snapshotInProgress) return;
            this._snapshotInProgress = true;

            try
            {
                // Capture a snapshot, but put a timeout on it, since it can hang in rare cases
                CancellationTokenSource cancelTokSrc = new CancellationTokenSource();

                SnapshotInfo snapshotInfo = null;
                Task<SnapshotInfo> snapshotTask = TakeSnapshot(cancelTokSrc.Token);
                Task delayTask = Task.Delay(MAX_SNAPSHOT_WAIT_MS, cancelTokSrc.Token);

                // Whichever finishes first wins. The snapshot task is not awaited further, so if
                // it faults after the timeout, that fault is never observed here.
                var firstTaskFinished = await Task.WhenAny(snapshotTask, delayTask);

                // Cancel the delay task if the snapshot finished first, else throw exception
                cancelTokSrc.Cancel();

                if (firstTaskFinished == snapshotTask)
                {
                    // Result is read only after WhenAny has reported this task finished, so it
                    // never blocks. A faulted snapshot rethrows here as an AggregateException and
                    // lands in the catch below.
                    snapshotInfo = snapshotTask.Result;
                }
                else
                {
                    throw new Exception("Timeout fetching snapshot");
                }
                
                // A null result or a path that does not exist on disk gets the same error dialog
                // as an exception or timeout. Process.Start opens the file with the shell's
                // associated application.
                if (snapshotInfo != null && File.Exists(snapshotInfo.Path))
                {
                    Process.Start(snapshotInfo.Path);
                }
                else
                {
                    this._globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(
                    PhoenixStrings.ExportPlayer_SnapshotFailedTitle,
                    PhoenixStrings.ExportPlayer_SnapshotFailedText));
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(
                    PhoenixStrings.ExportPlayer_SnapshotFailedTitle,
                    PhoenixStrings.ExportPlayer_SnapshotFailedText));
            }
            finally
            {
                // The guard is released on every path, including the timeout and error paths, so a
                // failed snapshot never locks the button.
                this._snapshotInProgress = false;
            }
        }
    }
}
