using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using CommonServiceLocator;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Base class for elements that require a proxy to be rendered.
    /// </summary>
    public class ElementProxy : ElementBase, IDisposable
    {
        #region Static Fields

        /// <summary>
        /// When true (the default), the overlay window opens on Loaded unless IsHidden is set.
        /// </summary>
        public static readonly DependencyProperty ShowWindowOnLoadProperty = DependencyProperty.Register(
            "ShowWindowOnLoad", typeof(bool), typeof(ElementProxy), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty RefreshRateProperty = DependencyProperty.Register(
            "RefreshRate",
            typeof(RefreshRate),
            typeof(ElementProxy),
            new FrameworkPropertyMetadata(RefreshRate.None, RefreshRateChangedCallback));

        public static readonly DependencyProperty IsNestedProperty = DependencyProperty.Register(
            "IsNested", typeof(bool), typeof(ElementProxy), new FrameworkPropertyMetadata(false));

        private readonly OverlayWindowViewModel _destinationViewModel;

        /// <summary>
        /// Completes when Loaded first obtains the overlay window handle. Later handle assignments
        /// are ignored, because TrySetResult only succeeds once.
        /// </summary>
        private readonly TaskCompletionSource<int> _overlayWindowHandleSet;

        private OverlayWindow _destinationWindow;
        private bool _isDisposed;

        private bool _isHidden;

        private IntPtr _overlayWindowHandle;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementProxy"/> class.
        /// Constructor.
        /// </summary>
        public ElementProxy()
        {
            _overlayWindowHandleSet = new TaskCompletionSource<int>();

            // Note:
            // The unity container in Tucson is initialized on thread 1, and the ServiceLocator is initialized
            // on thread2, in order for this call to work there is no cross thread exception caused by the
            // Locator being constructed on a different thread then the call MainWindow.InitializeComponent()
            // from the constructor in MainWindow.cs, to alleviate these concerns I put a call to the service
            // locator constructor in Tucson_Main_Page.xaml.cs constructor on thread one, no we can grab the
            // instance on thread two cleanly without any cross thraed exceptions
            _destinationViewModel =
                new OverlayWindowViewModel(
                    ServiceLocator.Current.GetInstance<ITimestampProvider>(), new ApplicationDispatcher(Dispatcher));
            // Each proxy owns a separate overlay window whose view model is the one built just
            // above.
            _destinationWindow = new OverlayWindow(this)
            {
                DataContext = DestinationWindowViewModel
            };

            Loaded += ElementProxy_Loaded;
            Unloaded += ElementProxy_Unloaded;

            WatchChromaKeyAndVisibility();
        }

        /// <summary>
        /// Watches ChromaKey and Visibility; a watcher already there is replaced, not doubled.
        /// </summary>
        private void WatchChromaKeyAndVisibility()
        {
            DependencyPropertyDescriptor changedDescriptor =
                DependencyPropertyDescriptor.FromProperty(ChromaKeyProperty, typeof(ElementProxy));
            changedDescriptor.RemoveValueChanged(this, ChromaKey_Changed);
            changedDescriptor.AddValueChanged(this, ChromaKey_Changed);

            var visibleDescriptor = DependencyPropertyDescriptor.FromProperty(
                VisibilityProperty,
                typeof(ElementProxy));
            visibleDescriptor.RemoveValueChanged(this, Visibility_Changed);
            visibleDescriptor.AddValueChanged(this, Visibility_Changed);
        }
        #endregion

        #region Public Events

        public event EventHandler RefreshRateChanged;

        #endregion

        #region Public Properties

        public bool AllowsTransparency
        {
            get
            {
                return _destinationWindow.AllowsTransparency;
            }

            set
            {
                _destinationWindow.AllowsTransparency = value;
            }
        }

        public UIElementCollection Children
        {
            get
            {
                return _destinationWindow.panel.Children;
            }
        }

        /// <summary>
        /// Hides the element's own DataContext, so bindings on the proxy itself do not see this
        /// value; it goes to the overlay panel.
        /// </summary>
        public new object DataContext
        {
            get
            {
                return _destinationWindow.panel.DataContext;
            }

            set
            {
                _destinationWindow.panel.DataContext = value;
            }
        }

        public bool IsHidden
        {
            get
            {
                return _isHidden;
            }

            // Setting the same value again does nothing; any real change shows or hides the window
            // and requests a full update.
            set
            {
                if (_isHidden == value)
                {
                    return;
                }

                _isHidden = value;
                if (_isHidden)
                {
                    _destinationWindow.Hide(true);
                    OnUpdateRequested(this, UpdateRequestedEventArgs.UpdateAll);
                }
                else
                {
                    _destinationWindow.Show();
                    OnUpdateRequested(this, UpdateRequestedEventArgs.UpdateAll);
                }
            }
        }

        public OverlayWindowViewModel DestinationWindowViewModel => _destinationViewModel;

        public Task<int> OverlayWindowHandleSetTask => _overlayWindowHandleSet.Task;

        public IntPtr OverlayWindowHandle
        {
            get
            {
                return _overlayWindowHandle;
            }

            private set
            {
                _overlayWindowHandle = value;
                // The handle is narrowed to int, so a value that does not fit in 32 bits would
                // throw here in a 64-bit process.
                _overlayWindowHandleSet.TrySetResult((int)_overlayWindowHandle);
            }
        }

        protected override Panel Panel
        {
            get
            {
                return _destinationWindow.panel;
            }
        }

        public RefreshRate RefreshRate
        {
            get
            {
                return (RefreshRate)GetValue(RefreshRateProperty);
            }

            set
            {
                SetValue(RefreshRateProperty, value);
            }
        }

        public bool ShowWindowOnLoad
        {
            get
            {
                return (bool)GetValue(ShowWindowOnLoadProperty);
            }

            set
            {
                SetValue(ShowWindowOnLoadProperty, value);
            }
        }

        public VideoScreen VideoScreen
        {
            get
            {
                return DestinationWindowViewModel.VideoScreen;
            }
            set
            {
                DestinationWindowViewModel.VideoScreen = value;
            }
        }

        private static void RefreshRateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ElementProxy producer = d as ElementProxy;
            if (producer != null)
            {
                producer.OnRefreshRateChanged();
            }
        }
        #endregion

        #region Public Methods and Operators

        public bool IsNested
        {
            get
            {
                return (bool)GetValue(IsNestedProperty);
            }

            set
            {
                SetValue(IsNestedProperty, value);
            }
        }

        /// <summary>
        /// The child window becomes owned by the overlay window, so it stays above it and closes
        /// with it. A null window is ignored.
        /// </summary>
        public void SetOwner(Window childWindow)
        {
            if (childWindow != null)
            {
                childWindow.Owner = _destinationWindow;
            }
        }

        public void Display()
        {
            _destinationWindow.Show();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs again when called a second time; it only logs a warning and then repeats the
        /// cleanup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            MessageId = "System.Exception",
            Justification = "Log is state deterministic and does not throw")]
        public void Dispose()
        {
            if (_isDisposed)
            {
                Log.Warn("Element Proxy was disposed more than once.");
            }

            _isDisposed = true;

            RemoveHandlers();
            // The window is closed asynchronously on the element's dispatcher, so Dispose can be
            // called from any thread. Errors while closing are only logged at debug level.
            DispatcherWrapper.InvokeAsync(() =>
            {
                try
                {
                    _destinationWindow.Close();
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }, Dispatcher, DispatcherPriority.Input, true);
        }
        /// <summary>
        /// Handler for RefreshRateChanged event. Redraw this proxy element with the new new refresh rate. 
        /// This method will raise the RefreshRateChanged event.
        /// </summary>
        protected virtual void OnRefreshRateChanged()
        {
            RefreshRateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event Handler for the visibility change on the ElementProxy resource.  This is
        /// used to override the desired state of a show being called on an ElementProxy.  This allows the user to display
        /// the tile as a show as soon as we are enabled, but then gives us runtime control to turn off the visible state
        /// of this element.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Visibility_Changed(object sender, EventArgs e)
        {
            // Sends the element's visibility to the overlay window, so hiding the placeholder also
            // hides the video window.
            _destinationWindow.SetVisibility(Visibility);
        }

        /// <summary>
        /// Loaded event handler for the proxy element. Subscribe the handlers necessary to update the
        /// embedded view when needed and start displaying it to the user.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ElementProxy_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer no window is shown and no handle is created, so
            // OverlayWindowHandleSetTask never completes there.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            WatchChromaKeyAndVisibility();

            // Subscribe to window parameter changes
            _destinationWindow.SizeChanged += WindowChanged;
            _destinationWindow.LocationChanged += WindowChanged;
            _destinationWindow.StateChanged += WindowChanged;
            _destinationWindow.ContentRendered += WindowChanged;

            // An element marked hidden before Loaded stays hidden; its handle is still created
            // below.
            if (ShowWindowOnLoad && !IsHidden)
            {
                _destinationWindow.Show();
            }

            // EnsureHandle creates the native window even when it is not shown, so the handle is
            // always available after Loaded.
            OverlayWindowHandle = new WindowInteropHelper(_destinationWindow).EnsureHandle();
        }

        /// <summary>
        /// Called when the embedded panel has changed one of its parameters. This will indicate to the parent control
        /// it will need to send an update to the server.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void WindowChanged(object sender, EventArgs e)
        {            
            // Every move, resize, state change or first render asks for a full update, so the
            // remote display follows the window.
            OnUpdateRequested(sender, UpdateRequestedEventArgs.UpdateAll);
        }

        /// <summary>
        /// Called when the ChromaKey property has been changed and updates the embedded 
        /// panel to reflect this new key color.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The arguments of this event</param>
        private void ChromaKey_Changed(object sender, EventArgs e)
        {
            // Pushes the new key colour to the overlay window.
            _destinationWindow.ChromaKey = ChromaKey;
        }

        /// <summary>
        /// Unloaded event handler for the proxy element. The client has removed this element
        /// from its logical tree and is no longer needed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ElementProxy_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Also removes the ChromaKey and Visibility watchers added in the constructor; these
            // are re-added when the element loads again.
            RemoveHandlers();
            // The window is only hidden here, not closed; closing happens in Dispose.
            _destinationWindow.Hide(false);
        }

        /// <summary>
        /// Remove all the windows event handlers from this element.
        /// </summary>
        private void RemoveHandlers()
        {
            var changedDescriptor = DependencyPropertyDescriptor.FromProperty(ChromaKeyProperty, typeof(ElementProxy));
            changedDescriptor.RemoveValueChanged(this, ChromaKey_Changed);

            var visibleDescriptor = DependencyPropertyDescriptor.FromProperty(
                VisibilityProperty,
                typeof(ElementProxy));
            visibleDescriptor.RemoveValueChanged(this, Visibility_Changed);

            // Unsubscribe to window parameter changes
            _destinationWindow.SizeChanged -= WindowChanged;
            _destinationWindow.LocationChanged -= WindowChanged;
            _destinationWindow.StateChanged -= WindowChanged;
            _destinationWindow.ContentRendered -= WindowChanged;
        }

        #endregion
    }
}
