namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using CommonServiceLocator;

    using Dranetia.Phoenix.Common.Components;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.PerMonitorDpi;
    using Dranetia.Phoenix.Common.Windows;
    using Dranetia.Phoenix.DataTypes.CollabTab;
    using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
    using Dranetia.Phoenix.UI.Tucson.Extensions;

    /// <summary>
    /// Interaction logic for OverlayWindow.xaml
    /// </summary>
    public partial class OverlayWindow
    {
        /// <summary>
        /// The manual routed events
        /// </summary>
        private static readonly List<RoutedEvent> MANUAL_ROUTED_EVENTS = new List<RoutedEvent> { CollabTabChanged.CollabTabChangedEvent }; // Needed to manually add routed events.

        /// <summary>
        /// The bubbling routed events
        /// </summary>
        private static IList<RoutedEvent> _bubblingRoutedEvents;

        /// <summary>
        /// The tracking parent
        /// </summary>
        private ElementBase _trackingParent;

        /// <summary>
        /// The parent window
        /// </summary>
        private Window _parentWindow;

        /// <summary>
        /// The showing
        /// </summary>
        private bool _showing;

        /// <summary>
        /// The opened
        /// </summary>
        private bool _opened;

        /// <summary>
        /// The is activating
        /// </summary>
        private bool _isActivating;

        /// <summary>
        /// The attached propagation delegates
        /// </summary>
        private readonly IDictionary<RoutedEvent, Delegate> _attachedPropagationDelegates;

        /// <summary>
        /// The chroma key brush
        /// </summary>
        private Brush _chromaKeyBrush;

        /// <summary>
        /// The chroma key
        /// </summary>
        public Brush ChromaKey
        {
            get
            {
                return _chromaKeyBrush;
            }
            set
            {
                _chromaKeyBrush = value;

                if (_chromaKeyBrush != null)
                {
                    // The brush is frozen so it can't be changed afterwards and can be shared
                    // across threads.
                    _chromaKeyBrush.Freeze();
                }
            }
        }

        /// <summary>
        /// The Mouse move sample ms
        /// </summary>
        private const int MOUSE_MOVE_SAMPLE_MS = 500;

        /// <summary>
        /// The mouse move subscription
        /// </summary>
        private IDisposable _mouseMoveSubscription;

        /// <summary>
        /// The tracking parent layout update subscription
        /// </summary>
        private IDisposable _trackingParentLayoutUpdateSubscription;

        /// <summary>
        /// The decoder screen bounds
        /// </summary>
        private readonly List<Rect> _decoderScreenBounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayWindow"/> class.
        /// </summary>
        /// <param name="trackingParent">The tracking parent.</param>
        public OverlayWindow(ElementBase trackingParent)
        {
            // The per-monitor DPI behaviour is created before InitializeComponent; nothing keeps a
            // reference to it here.
            new PerMonitorDpiBehavior(this);

            InitializeComponent();

            _trackingParent = trackingParent;
            _attachedPropagationDelegates = new Dictionary<RoutedEvent, Delegate>();
            // Transparency has to be set before the window is first shown, because WPF does not
            // allow it to change after the window handle exists.
            AllowsTransparency = true;
            DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(OverlayWindow)).AddValueChanged(this, Visibility_Changed);

            Closed += OverlayWindow_Closed;

            var monitorRepository = ServiceLocator.Current.GetInstance<MonitorConfigRepository>();
            _decoderScreenBounds = monitorRepository.GetDecoderScreenBounds();

            MouseEnter += OverlayWindow_MouseEnterOrLeave;
            MouseLeave += OverlayWindow_MouseEnterOrLeave;
            Activated += OverlayWindow_Activated;

            Log.Debug(string.Format("{0}", this.Title));
        }

        /// <summary>
        /// Handles the MouseEnter or Leave event of the OverlayWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OverlayWindow_MouseEnterOrLeave(object sender, MouseEventArgs e)
        {
            OnUpdateRequested(sender, UpdateRequestedEventArgs.Graphic);
            // A second graphic update follows one second later, so the tile is redrawn again after
            // the mouse has settled.
            this.ScheduleUpdate(TimeSpan.FromMilliseconds(1000), UpdateRequestedEventArgs.UpdateTypes.Graphic);
        }

        /// <summary>
        /// Handles the Activated event of the OverlayWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OverlayWindow_Activated(object sender, EventArgs e)
        {
            Log.Debug(Title);
            // Activating the layers raises Activated again on the other overlays, and those may
            // share this parent. The _isActivating flag stops this instance from running the loop
            // again while it is already inside it.
            if (_parentWindow != null && !_isActivating)
            {
                _isActivating = true;
                _parentWindow.OwnedWindows
                             .OfType<ILayer>()
                             .Where(layer => layer.Window.Visibility == Visibility.Visible)
                             .ToList()
                             .ForEach(layer =>
                                        {
                                            Log.Debug(string.Format("{0}", layer.Window.Title));
                                            layer.Window.Activate();
                                        });
                _isActivating = false;
            }
        }

        /// <summary>
        /// Sets the visibility.
        /// </summary>
        /// <param name="visibility">The visibility.</param>
        public void SetVisibility(Visibility visibility)
        {
            Log.Debug(string.Format("{0} {1}", Title, visibility));

            try
            {
                // Before the first Show the window has no owner or position, so any visibility
                // request is ignored until then.
                if (_opened)
                {
                    Visibility = visibility;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// VISIBILITYs the changed.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void Visibility_Changed(object sender, EventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                SynchronizePositionAndSize();
            }
        }

        /// <summary>
        /// Shows the overlay window
        /// </summary>
        public void Show()
        {
            Log.Debug(string.Format("_showing={0}, _opened={1}, delegates={2}", _showing, _opened, _attachedPropagationDelegates.Count));
            if (_showing)
            {
                return;
            }

            if (_trackingParent == null)
            {
                Log.Warn("_trackingParent IsNULL!");
                return;
            }

            _parentWindow = GetWindow(_trackingParent);

            if (_parentWindow == null)
            {
                Log.Warn("_parentWindow IsNULL!");
                return;
            }

            if (_trackingParent is ElementProxy && (_trackingParent as ElementProxy).IsNested)
            {
                // If the tracking parent is nested within another window, the overlay window won't show unless
                // the ownership relationship is set to that window instead of the main window.
                Owner = _trackingParent.FindVisualParent<OverlayWindow>() ?? _parentWindow;
            }
            else
            {
                Owner = _parentWindow;
            }

            bool showed = false;
            if (!_opened)
            {
                base.Show();
                _opened = true;
                showed = true;

                Keyboard.Focus(this);
            }
            else
            {
                //when the overlay window is hiding behind the main window,
                //we only want to do things if we activate the window.
                //However, if we move the overlay between windows, we want to send it to the front of its owner.
                try
                {
                    // On a later Show the window is shown again only if it or its parent has the
                    // foreground, another application has the foreground, or the SetWindowPos move
                    // fails. Otherwise the SetWindowPos call alone brings the overlay in front of
                    // its owner. "showed" stays false on that path, so events are not subscribed a
                    // second time.
                    if (Win32.IsForegroundWindow(this) ||
                        Win32.IsForegroundWindow(_parentWindow) ||
                        !Win32.ForegroundWindowIsCurrentApplication() ||
                        !Win32.ShowWindowBySetWindowPos(this, _parentWindow))
                    {
                        UnsubscribeFromEvents();
                        base.Show();
                        showed = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }

            foreach (var window in OwnedWindows)
            {
                ((Window)window).Show();
            }

            _showing = true;

            if (_bubblingRoutedEvents == null)
            {
                // The event list is static and is built only once, on the first Show of any
                // overlay, and every instance shares it after that.
                _bubblingRoutedEvents = GetAllBubblingRoutedEventsFromType(typeof(UIElement), typeof(FrameworkElement)).ToList();
            }

            // Subscriptions are made only when the window was really shown. A re-show of a window
            // that Hide only lowered unsubscribes first (above), so the handlers are never attached
            // twice.
            if (showed)
            {
                SubscribeToEvents();
                AttachPropagationHandlerToAllEvents();
                SubscribeToMouseMove();
            }

            SynchronizePositionAndSize();
            chromaKeyScreen.FillAreas = _decoderScreenBounds;
            // The fill areas are set before drawing so the first draw already covers the decoder
            // screens.
            DrawChromaKey();  // Draws before clipping which is why the decoder is the first FillArea
        }

        /// <summary>
        /// Hides the overlay window
        /// </summary>
        /// <param name="force">hide regardless of whether the parent window is in focus</param>
        public void Hide(bool force)
        {
            Log.Debug(string.Format("_showing={0}, _opened={1}, delegates={2}", _showing, _opened, _attachedPropagationDelegates.Count));
            if (!_showing)
            {
                return;
            }

            foreach (var window in OwnedWindows)
            {
                ((Window)window).Hide();
            }

            try
            {
                bool isParentOrChildInFocus = Win32.IsForegroundWindow(this) || Win32.IsForegroundWindow(_parentWindow);
                bool isParentZIndexEnabled = _parentWindow is ThemedWindow && ((ThemedWindow)_parentWindow).IsManualZIndexEnabled;

                // Hide() the window when we're about to shut down (see notes in force of Journal View to see why we
                // may need to shut down), when the parent window has changed, or when someone not in our app currently has focus. 
                if (force || (isParentOrChildInFocus || !isParentZIndexEnabled || !Win32.ForegroundWindowIsCurrentApplication() || !Win32.HideWindowBySetWindowPos(this, _parentWindow)))
                {
                    base.Hide();
                    _opened = false;
                    UnsubscribeFromEvents();
                }
                else
                {
                    Log.Debug("Lowering instead of Hide()");
                } 
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // _showing is cleared even when the window was only lowered or an exception was
            // thrown, so the next Show always runs.
            _showing = false;
        }

        /// <summary>
        /// Subscribes to events
        /// </summary>
        private void SubscribeToEvents()
        {
            _trackingParent.SizeChanged += trackingParent_SizeChanged;
            _trackingParent.IsEnabledChanged += trackingParent_IsEnabledChanged;

            var trackingParent = _trackingParent;

            // LayoutUpdated fires very often, so at most one position sync runs per 500 ms.
            // ObserveOnDispatcher moves the sync back onto the UI thread, because Sample emits on
            // a timer thread.
            _trackingParentLayoutUpdateSubscription = Observable.FromEventPattern(
                    handler => trackingParent.LayoutUpdated += handler,
                    handler => trackingParent.LayoutUpdated -= handler)
                    .Sample(TimeSpan.FromMilliseconds(MOUSE_MOVE_SAMPLE_MS))
                    .ObserveOnDispatcher()
                    .Subscribe(_ => SynchronizePositionAndSize());

            _parentWindow.SizeChanged += parentWindow_SizeChanged;
            _parentWindow.LocationChanged += parentWindow_LocationChanged;
            chromaKeyScreen.SizeChanged += chromaKeyScreen_SizeChanged;
            chromaKeyScreen.IsVisibleChanged += chromaKeyScreen_IsVisibleChanged;

            var frame = _parentWindow as ILayer;
            if (frame != null)
            {
                frame.IsDraggingChanged += parentWindow_IsDraggingChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from events
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            _trackingParent.SizeChanged -= trackingParent_SizeChanged;
            _trackingParent.IsEnabledChanged -= trackingParent_IsEnabledChanged;

            _parentWindow.SizeChanged -= parentWindow_SizeChanged;
            _parentWindow.LocationChanged -= parentWindow_LocationChanged;
            chromaKeyScreen.SizeChanged -= chromaKeyScreen_SizeChanged;
            chromaKeyScreen.IsVisibleChanged -= chromaKeyScreen_IsVisibleChanged;

            var frame = _parentWindow as ILayer;
            if (frame != null)
            {
                frame.IsDraggingChanged -= parentWindow_IsDraggingChanged;
            }

            // Handlers are removed by the same delegate instances that were added, which is why
            // they were kept in the dictionary.
            foreach (var delPair in _attachedPropagationDelegates)
            {
                var routedEvent = delPair.Key;
                var del = delPair.Value;
                RemoveHandler(routedEvent, del);
            }

            _attachedPropagationDelegates.Clear();
            // The subscriptions are disposed here but the fields are not cleared. Disposing an Rx
            // subscription twice does nothing, so a second call is harmless.
            if (_mouseMoveSubscription != null)
            {
                _mouseMoveSubscription.Dispose();
            }
            if (_trackingParentLayoutUpdateSubscription != null)
            {
                _trackingParentLayoutUpdateSubscription.Dispose();
            }
        }

        /// <summary>
        /// Handles the IsEnabledChanged event of the trackingParent control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private void trackingParent_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The overlay mirrors the tile's enabled state, so while the tile is disabled the
            // overlay takes no input.
            IsEnabled = (bool)e.NewValue;
        }

        /// <summary>
        /// Handles the SizeChanged event of the parentWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void parentWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SynchronizePositionAndSize();
        }

        /// <summary>
        /// Handles the LocationChanged event of the parentWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void parentWindow_LocationChanged(object sender, EventArgs e)
        {
            // Even if the window's moved, the locations of the video tiles relative to the chromakeyscreen don't change
            // unless the window has also been resized.
            SynchronizePositionAndSize();

            // DrawChromaKey must be done when the window is moved (and the chromaKeyScreen's locaiton on screen is changed).
            DrawChromaKey();

            // Tiles that are partially off the parent window move independently of the window due to clipping. We consider
            // this not moving.
            OnUpdateRequested(this, UpdateRequestedEventArgs.UpdateAll);
        }

        /// <summary>
        /// Handles the IsDraggingChanged event of the parentWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="IsDraggingChangedEventArgs" /> instance containing the event data.</param>
        private void parentWindow_IsDraggingChanged(object sender, IsDraggingChangedEventArgs e)
        {
            if (e.IsDragging)
            {
                // Checking for e.IsDragging instead of parentWindow.IsDragging -- the object that raised the event --
                // is more defensive.
                chromaKeyScreen.Cover();
            }
            else
            {
                chromaKeyScreen.Uncover();
                chromaKeyScreen.DrawChromaKey();
            }
        }

        /// <summary>
        /// Gets all bubbling routed events from type.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <returns>
        /// All bubbling routed events from type as <see cref="RoutedEvent" />
        /// </returns>
        private IEnumerable<RoutedEvent> GetAllBubblingRoutedEventsFromType(params Type[] types)
        {
            if (types == null)
            {
                return Enumerable.Empty<RoutedEvent>();
            }

            // Every public static member of UIElement and FrameworkElement whose name ends in
            // "Event" is read as a field and cast to RoutedEvent. Preview (tunnelling) events are
            // left out because only bubbling events are forwarded. A matching member that is not a
            // RoutedEvent field would make this throw.
            var result = new List<RoutedEvent>(
                from type in types
                from memberInfo in
                    type.GetMembers(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                        .Where(memberInfo => memberInfo.Name.EndsWith("Event") && !memberInfo.Name.StartsWith("Preview"))
                select (RoutedEvent)type.InvokeMember(memberInfo.Name, System.Reflection.BindingFlags.GetField, null, this, null));


            // Events declared on other types are not found by the reflection above, so they have
            // to be listed in MANUAL_ROUTED_EVENTS.
            result.AddRange(MANUAL_ROUTED_EVENTS); // Needed to manually add routed events.
            return result;
        }

        /// <summary>
        /// Attaches the propagation handler to all events.
        /// </summary>
        private void AttachPropagationHandlerToAllEvents()
        {
            Action<object, RoutedEventArgs> action = PropagationHandler;
            foreach (RoutedEvent rEvent in _bubblingRoutedEvents)
            {
                RoutedEvent revent = rEvent;
                var handler = Delegate.CreateDelegate(revent.HandlerType, action.Target, action.Method);
                // The delegate is built from PropagationHandler's own method and target but typed
                // to each event's handler type, so one method can serve every routed event; this
                // works because each handler type takes an object sender and a
                // RoutedEventArgs-derived argument.
                try
                {
                    // The delegate is recorded before AddHandler so UnsubscribeFromEvents can
                    // remove it later. Add throws on a duplicate key, which happens if this runs
                    // twice without a Clear in between, and the loop then stops at that event.
                    _attachedPropagationDelegates.Add(revent, handler);
                    AddHandler(revent, handler);
                }
                catch (Exception e)
                {
                    Log.DebugException(revent.Name, e);
                    // The first failure ends the loop, so every event after it in the list stays
                    // unattached until the next Show that attaches again.
                    break;
                }
            }
        }

        /// <summary>
        /// Propagations the handler.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="args">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void PropagationHandler(object sender, RoutedEventArgs args)
        {
            // We really relly want to finish bubbling this event up the chain.
            for (DependencyObject findElement = _trackingParent.Parent; !args.Handled && findElement != null; findElement = VisualTreeHelper.GetParent(findElement))
            {
                var element = findElement as UIElement;
                if (element != null)
                {
                    element.RaiseEvent(args);
                    break;
                }
            }
        }

        /// <summary>
        /// Called when [update requested].
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="UpdateRequestedEventArgs" /> instance containing the event data.</param>
        private void OnUpdateRequested(object sender, UpdateRequestedEventArgs e)
        {
            try
            {
                _trackingParent.OnUpdateRequested(this, e);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Handles the Closed event of the OverlayWindow control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OverlayWindow_Closed(object sender, EventArgs e)
        {
            Log.Debug(string.Format("_showing={0}, _opened={1}", _showing, _opened));
            if (_opened)
            {
                UnsubscribeFromEvents();
            }

            MouseEnter -= OverlayWindow_MouseEnterOrLeave;
            MouseLeave -= OverlayWindow_MouseEnterOrLeave;
            Activated -= OverlayWindow_Activated;

            if (_opened)
            {
                // Hide here is the inherited Window.Hide, not Hide(bool), so the _showing checks
                // and lowering logic are skipped while the window closes.
                Hide();
                _opened = false;
            }

            _trackingParent = null;
            _parentWindow = null;
            _showing = false;
            DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(OverlayWindow)).RemoveValueChanged(this, Visibility_Changed);

            //cleanup the data context if it IDisposable
            (this.DataContext as IDisposable)?.Dispose();
            this.DataContext = null;
        }

        /// <summary>
        /// Handles the SizeChanged event of the trackingParent control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void trackingParent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SynchronizePositionAndSize();
            OnUpdateRequested(sender, UpdateRequestedEventArgs.UpdateAll);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the chromaKeyScreen control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private void chromaKeyScreen_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // NewValue is boxed as a bool; "true ==" on a nullable bool makes any other value
            // count as not visible.
            if (args.NewValue != args.OldValue && true == (args.NewValue as bool?))
            {
                DrawChromaKey();
            }
        }

        /// <summary>
        /// Handles the SizeChanged event of the chromaKeyScreen control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void chromaKeyScreen_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (chromaKeyScreen.IsVisible)
            {
                DrawChromaKey();
            }
        }

        /// <summary>
        /// Synchronizes the position and size.
        /// </summary>
        private void SynchronizePositionAndSize()
        {
            try
            {
#pragma warning disable SA1009
                // GetTopLeft comes from the tile. Only the size is scaled here, so the position is
                // used exactly as returned.
                Point topLeft = _trackingParent.GetTopLeft();
                // get actual height and with from manager and convert it to screen dpi
                double height = _trackingParent.ActualHeight;
                double width = _trackingParent.ActualWidth;
                var sourceWindow = PresentationSource.FromVisual(_trackingParent);

                // default value is 1 for proper calculation of height and width in for previous OS (Win7)
                double scaleFactor = 1;

                // find the ideal dpi ratio to scale
                var hwndSource = sourceWindow as System.Windows.Interop.HwndSource;
                if (hwndSource != null)
                {
                    // Example: a 400×300 tile on a monitor with a 1.5 ratio gives a 600×450
                    // overlay. Without an HwndSource, for instance before the tile is connected,
                    // the ratio stays at 1.
                    scaleFactor = MonitorDpi.GetScaleRatioForWindow(hwndSource.Handle);
                }

                height *= scaleFactor;
                width *= scaleFactor;

                // Each property is assigned only when its value differs, to avoid extra window
                // moves and layout passes on every sampled update.
                if (Height != height)
                {
                    Height = height;
                }

                if (Width != width)
                {
                    Width = width;
                }

                if (Top != topLeft.Y)
                {
                    Top = topLeft.Y;
                }

                if (Left != topLeft.X)
                {
                    Left = topLeft.X;
                }
#pragma warning restore SA1009
            }
            catch (InvalidOperationException)
            {
                Log.Debug("Overlay window position synchronization failed. Likely because the window or application is closing.");
            }
            catch (NullReferenceException)
            {
                Log.Debug("Overlay window position synchronization failed. Likely because the window or application is closing.");
            }
        }

        /// <summary>
        /// Draws the chroma key.
        /// </summary>
        private void DrawChromaKey()
        {
            var layer = _parentWindow as ILayer;
            // Nothing is drawn while the parent is being dragged; the dragging handler draws once
            // the drag ends. A parent that is not an ILayer never gets the chroma key drawn.
            if (layer == null || layer.IsDragging)
            {
                return;
            }

            this.chromaKeyScreen.DrawChromaKey();
        }

        /// <summary>
        /// Subscribes to mouse move.
        /// </summary>
        private void SubscribeToMouseMove()
        {
             // The sampled events arrive on a timer thread, so OnUpdateRequested here runs off the
             // UI thread, at most once every 500 ms.
             _mouseMoveSubscription = Observable.FromEventPattern<MouseEventArgs>(this, "MouseMove")
                .Sample(TimeSpan.FromMilliseconds(MOUSE_MOVE_SAMPLE_MS))
                .Subscribe(evt => this.OnUpdateRequested(this, UpdateRequestedEventArgs.Graphic));
        }

        /// <summary>
        /// Schedules an update for when mouseEnter events stop being sent or if new events keep being received.
        /// </summary>
        /// <param name="dueTime">The amount of time to wait before the update is requested</param>
        /// <param name="updateType">The type of update to schedule</param>
        private void ScheduleUpdate(TimeSpan dueTime, UpdateRequestedEventArgs.UpdateTypes updateType)
        {
            // The delay runs on the thread pool, so the update request comes from a pool thread.
            // If the overlay was hidden or closed in the meantime, the request is dropped.
            Task.Run(async () =>
                {
                    await Task.Delay(dueTime);
                    if (_showing && _trackingParent != null)
                    {
                        this.OnUpdateRequested(this, new UpdateRequestedEventArgs(updateType));
                    }
                });
        }
    }
}
