/*
 * A WPF grid that marks where video and overlay drawings sit inside a layer window, and reports
 * its screen bounds, crop changes and refresh requests to listeners. On load it takes its window
 * as the layer, asks the window's first VideoWindowBackground to track it, and runs
 * HandleLayerEvents, which waits for the layer's underlay process, stores the returned video
 * window handle, then subscribes to the layer's drag and window-state changes. Those changes,
 * becoming unhidden, video moves and mouse moves all go through OnUpdateRequested, which raises
 * UpdateRequested with flags naming graphics, video or both. Overlay drawing calls are forwarded
 * to the OverlayDrawingCanvas property through the panel's dispatcher.
 */
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls.Overlays;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Tucson.Transport;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GenericPoint = System.Windows.Point;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public class OverlayPanel : Grid, IElement, IRasterizable, IVideoable, ICropable, IImageable, IOverlayPanel
    {
        public static DependencyProperty CropBoundsProperty;
        public static DependencyProperty LayerProperty;
        public static DependencyProperty RefreshRateProperty;
        public static DependencyProperty OverlayDrawingCanvasProperty;

        /// <summary>
        /// A guid that assists in identifying the specific cell.  Used when dictating to the
        /// underlying panel/system what type of video mode we are dealing with:  Single, Multi or FullScreen.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        
        public event EventHandler CropDataChanged;
        public event EventHandler RefreshRateChanged;
        public event EventHandler VideoMoved;
        public event EventHandler<UpdateRequestedEventArgs> UpdateRequested;

        /// <summary>
        /// Crop and refresh-rate callbacks only raise plain events, while a Layer change reruns the
        /// layer-event hookup.
        /// </summary>
        static OverlayPanel()
        {
            CropBoundsProperty = DependencyProperty.Register( "CropBounds", typeof( Rect ), typeof( OverlayPanel ),
                new FrameworkPropertyMetadata( OnCropBoundsChanged ) );
            LayerProperty = DependencyProperty.Register( "Layer", typeof( ILayer ), typeof( OverlayPanel ),
                new FrameworkPropertyMetadata( OnLayerChanged ) );
            RefreshRateProperty = DependencyProperty.Register( "RefreshRate", typeof( RefreshRate ), typeof( OverlayPanel ),
                new FrameworkPropertyMetadata( OnRefreshRateChanged ) );
            OverlayDrawingCanvasProperty = DependencyProperty.Register( nameof( OverlayDrawingCanvas ),
                typeof( OverlayDrawingCanvas ), typeof( OverlayPanel ) );
        }

        public OverlayPanel()
        {
            Loaded += OverlayPanel_Loaded;
            Unloaded += OverlayPanel_Unloaded;
        }

        /// <summary>
        /// Convenience property to hold a reference to the owning layer window.
        /// </summary>
        public ILayer Layer
        {
            get { return ( ILayer )GetValue( LayerProperty ); }
            set { SetValue( LayerProperty, value ); }   
        }

        public Rect CropBounds
        {
            get { return ( Rect )GetValue( CropBoundsProperty ); }
            set { SetValue( CropBoundsProperty, value ); }
        }

        public RefreshRate RefreshRate
        {
            get { return ( RefreshRate )GetValue( RefreshRateProperty ); }
            set { SetValue( RefreshRateProperty, value ); }
        }

        public OverlayDrawingCanvas OverlayDrawingCanvas
        {
            get { return ( OverlayDrawingCanvas )GetValue( OverlayDrawingCanvasProperty ); }
            set { SetValue( OverlayDrawingCanvasProperty, value ); }
        }

        public IntPtr VideoWindowHandle
        {
            get; protected set;
        }

        public IRasterizable Overlay => this;
        public IVideoable Video => this;
        public FrameworkElement Visual => this;

        public bool IsReady
        {
            get
            {
                // PresentationSource.FromVisual is non-null only while the panel is connected to a
                // presentation source, which the PointToScreen calls in both GetBounds methods
                // need.
                return ( Layer is object && Layer.Window.IsLoaded && PresentationSource.FromVisual( this ) is object );
            }
        }

        /// <summary>
        /// False with no layer, with a minimized layer window, or while IsHidden is set.
        /// </summary>
        public bool IsShown => Layer is object && Layer.Window.WindowState != WindowState.Minimized && !IsHidden;
        /// <summary>
        /// Null when the DataContext does not implement IVideoCellChangeReceiver.
        /// </summary>
        public IVideoCellChangeReceiver VideoCellChangeHandler => DataContext as IVideoCellChangeReceiver;

        Rect IRasterizable.GetBounds()
        {
            // Descendant bounds are in the panel's own coordinates and cover what the children
            // draw, so they may start away from the panel's origin and differ from its size.
            Rect globalShiftAmount = VisualTreeHelper.GetDescendantBounds( ( ( IRasterizable )this ).Visual );

            GenericPoint globalCoordinateWindow = PointToScreen( new GenericPoint( 0, 0 ) );

            globalCoordinateWindow.Offset( globalShiftAmount.X, globalShiftAmount.Y );

            // Example: the panel origin at screen (100, 50) and descendant bounds (10, 5, 200 by
            // 100) give the rectangle from (110, 55) to (310, 155).
            GenericPoint second = new GenericPoint( globalCoordinateWindow.X + globalShiftAmount.Width, globalCoordinateWindow.Y + globalShiftAmount.Height );

            Rect rect = new Rect( globalCoordinateWindow, second );

            return rect;
        }


        private static void OnCropBoundsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            OverlayPanel panel = ( OverlayPanel )d;
            panel.CropDataChanged?.Invoke( panel, EventArgs.Empty );
        }

        private static void OnLayerChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            OverlayPanel panel = d as OverlayPanel;
            if( d is OverlayPanel p )
            {
                // Any Layer change, including to null, reruns the hookup so that subscriptions
                // follow the current layer.
                panel.HandleLayerEvents().RunAsync();
            }
        }

        private async Task HandleLayerEvents()
        {
            try
            {
                if( IsLoaded && Layer is object )
                {
                    if( _hookedUpLayer is object )
                    {
                        // The window is compared as well as the layer, so a layer whose Window
                        // changed is rehooked to the new window.
                        if( Layer == _hookedUpLayer && Layer.Window == _hookedUpLayerWindow )
                        {
                            // We're already hooked up properly
                            return;
                        }
                        else
                        {
                            UnhookUpLayerEvents();
                        }
                    }

                    // Block until the underlay process has started
                    ILayer layer = Layer;
                    // Waiting lets Layer change or the panel unload in the meantime, and a second
                    // call may finish first, so the state is checked again afterwards.
                    VideoWindowHandle = await layer.UnderlayProcessStarted;
                    // Returns if the panel unloaded, the layer was replaced, or another call
                    // already hooked this layer and window during the wait.
                    if( !IsLoaded || Layer != layer || ( layer == _hookedUpLayer && layer.Window == _hookedUpLayerWindow ) )
                    {
                        return;
                    }
                    // Unhooking first clears both fields, which HookUpLayerEvents requires.
                    UnhookUpLayerEvents();
                    HookUpLayerEvents();
                }
                else
                {
                    // Not loaded or no layer: release any existing subscriptions, as happens from
                    // the Unloaded handler once the panel has left the tree.
                    UnhookUpLayerEvents();
                }
            }
            catch( Exception ex )
            {
                // This exception won't make it up to the main window, since async methods swallow exceptions if they can
                // which is why we need this try-catch
                // the exception does re-throw on the main thread still, but this is cleaner. 
                Log.Error( "Problem occurred while processing window change.", ex );
                UnhookUpLayerEvents();
            }
        }

        private void HookUpLayerEvents()
        {
            // Either field still set means old subscriptions would be lost without being removed,
            // so the order Unhook then Hook is enforced.
            if( _hookedUpLayer is object || _hookedUpLayerWindow is object )
            {
                throw new Exception( "UnhookUpLayerEvents() must be called before HookUpLayerEvents()." );
            }

            _hookedUpLayer = Layer;
            // The window is captured at hook time so that unhooking detaches from the same window
            // even if Layer.Window later changes.
            _hookedUpLayerWindow = _hookedUpLayer.Window;
            _hookedUpLayer.IsDraggingChanged += Layer_IsDraggingChanged;
            _hookedUpLayerWindow.StateChanged += LayerWindow_StateChanged;
        }

        private void UnhookUpLayerEvents()
        {
            // Each field is checked separately, so calling this when nothing is hooked does
            // nothing.
            if( _hookedUpLayer is object )
            {
                _hookedUpLayer.IsDraggingChanged -= Layer_IsDraggingChanged;
                _hookedUpLayer = null;
            }

            if( _hookedUpLayerWindow is object )
            {
                _hookedUpLayerWindow.StateChanged -= LayerWindow_StateChanged;
                _hookedUpLayerWindow = null;
            }
        }

        private void LayerWindow_StateChanged( object sender, EventArgs eventArgs )
        {
            // Window-state and drag changes can move or hide the video, so both graphics and video
            // are refreshed.
            OnUpdateRequested( sender, UpdateRequestedEventArgs.UpdateAll );
        }

        private void Layer_IsDraggingChanged( object sender, IsDraggingChangedEventArgs e )
        {
            OnUpdateRequested( sender, UpdateRequestedEventArgs.UpdateAll );
        }

        private static void OnRefreshRateChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            OverlayPanel panel = ( OverlayPanel )d;
            panel.RefreshRateChanged?.Invoke( panel, EventArgs.Empty );
        }

        Rect IVideoable.GetBounds()
        {
            GenericPoint positionOnScreen = PointToScreen( new GenericPoint( 0, 0 ) );

            // Unlike the IRasterizable bounds, this uses the panel's own actual size rather than
            // its children's drawn extent.
            return new Rect( positionOnScreen.X, positionOnScreen.Y, ActualWidth, ActualHeight );
        }

        void IRasterizable.OnUpdateRequested( object sender )
        {
            // Requests through IRasterizable refresh only graphics, those through IVideoable only
            // video.
            OnUpdateRequested( sender, UpdateRequestedEventArgs.Graphic );
        }

        void IVideoable.OnUpdateRequested( object sender )
        {
            OnUpdateRequested( sender, UpdateRequestedEventArgs.Video );
        }

        public void DrawOverlay( OverlayDrawing overlay )
        {
            // The canvas may be unset; then the drawing is dropped.
            DispatchHelper.DispatchIfNeeded( Dispatcher, () =>
            {
                OverlayDrawingCanvas?.Draw( overlay );
            } );
        }

        public void UpdateOverlay( OverlayDrawing drawing )
        {
            // The drawing with the same ID is removed before the new one is drawn, so the canvas
            // keeps one copy per ID.
            RemoveOverlay( drawing.ID );
            DispatchHelper.DispatchIfNeeded( Dispatcher, () =>
            {
                OverlayDrawingCanvas?.Draw( drawing );
            } );
        }

        public void RemoveOverlay( String overlayId )
        {
            DispatchHelper.DispatchIfNeeded( Dispatcher, () => OverlayDrawingCanvas?.Remove( overlayId ) );
        }

        public void RemoveAllOverlays()
        {
            DispatchHelper.DispatchIfNeeded( Dispatcher, () => OverlayDrawingCanvas?.RemoveAllOverlays() );
        }

        public void SetRotation( VideoRotation rotation )
        {
            // Without a canvas the rotation is not stored anywhere and is lost.
            if( OverlayDrawingCanvas is null )
            {
                return;
            }

            OverlayDrawingCanvas.VideoRotation = rotation;
        }

        private bool _isHidden = false;
        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if( _isHidden != value )
                {
                    _isHidden = value;
                    // Only becoming visible requests an update; hiding raises nothing.
                    if( !_isHidden )
                    {
                        OnUpdateRequested( this, UpdateRequestedEventArgs.UpdateAll );
                    }
                }
            }
        }

        #region IDisposable Support
        
        public void Dispose()
        {
            // Only the layer subscriptions are released; the Loaded and Unloaded handlers stay
            // attached.
            UnhookUpLayerEvents();
        }
        #endregion

        public void OnVideoMoved()
        {
            // VideoMoved is raised first, letting listeners such as VideoWindowBackground
            // reposition before the update request.
            VideoMoved?.Invoke( this, EventArgs.Empty );
            OnUpdateRequested( this, UpdateRequestedEventArgs.UpdateAll );
        }

        protected override void OnMouseMove( System.Windows.Input.MouseEventArgs e )
        {
            base.OnMouseMove( e );
            // Every mouse move requests a graphics-only refresh.
            OnUpdateRequested( this, new UpdateRequestedEventArgs( UpdateRequestedEventArgs.UpdateTypes.Graphic ) );
        }

        /// <summary>
        /// The layer and window that currently hold this panel's handlers, kept so they can be
        /// detached later; both are null when nothing is hooked.
        /// </summary>
        private ILayer _hookedUpLayer;
        private Window _hookedUpLayerWindow;

        private void OverlayPanel_Loaded( object sender, RoutedEventArgs e )
        {
            Window parent = Window.GetWindow( this );
            // Null when the containing window does not implement ILayer, in which case
            // HandleLayerEvents only unhooks.
            Layer = Window.GetWindow( this ) as ILayer;
            // Only the first VideoWindowBackground found under the window tracks this panel.
            VideoWindowBackground bg = parent.FindVisualChildren<VideoWindowBackground>().FirstOrDefault();
            bg?.Track( this );

            HandleLayerEvents().RunAsync();
        }

        private void OverlayPanel_Unloaded( object sender, RoutedEventArgs e )
        {
            // Rerun on unload so that the not-loaded branch detaches from the layer.
            HandleLayerEvents().RunAsync();
        }

        public void OnUpdateRequested(object sender, UpdateRequestedEventArgs args)
        {
            // A null sender is replaced by the panel itself so handlers always get a sender.
            UpdateRequested?.Invoke( sender ?? this, args );
        }

        #region IVideoable Members

        event SizeChangedEventHandler IVideoable.SizeChanged
        {
            add
            {
                // Both IVideoable and IImageable subscribers are attached directly to the
                // element's own SizeChanged event.
                SizeChanged += value;
            }
            remove
            {
                SizeChanged -= value;
            }
        }
        #endregion

        #region IImageable Members

        double IImageable.ActualWidth
        {
            get
            {
                return ActualWidth;
            }
        }

        double IImageable.ActualHeight
        {
            get
            {
                return ActualHeight;
            }
        }

        event SizeChangedEventHandler IImageable.SizeChanged
        {
            add
            {
                SizeChanged += value;
            }
            remove
            {
                SizeChanged -= value;
            }
        }
        #endregion

        #region IOverlayPanel Members

        /// <summary>
        /// Reads and writes the element's inherited DataContext.
        /// </summary>
        object IOverlayPanel.DataContext
        {
            get
            {
                return DataContext;
            }
            set
            {
                DataContext = value;
            }
        }
        #endregion
    }
}
