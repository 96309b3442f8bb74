using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Controls.Effects;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// A canvas that keeps 'holes' in it for all our overlay panels.  This background is 
    /// supposed to save from having to repaint ARGB behind all our overlay panels.
    /// </summary>
    public class VideoWindowBackground : Canvas
    {
        /// <summary>
        /// The chroma key effect turns key-coloured rectangles into holes, and clipping keeps holes
        /// of panels partly outside the canvas from drawing past its edge.
        /// </summary>
        public VideoWindowBackground()
        {
            Effect = new ChromaKeyEffect();
            ClipToBounds = true;
            Loaded += VideoWindowBackground_Loaded;
        }

        /// <summary>
        /// Call this when the background should cut a 'hole' out of itself.
        /// </summary>
        /// <param name="overlayPanel"></param>
        public void Track( OverlayPanel overlayPanel )
        {
            // The 250 size only lasts until the bindings below replace it with the panel's actual
            // size.
            Rectangle chromaRect = new Rectangle
            {
                Fill   = ChromaKeyEffect.ChromaKeyBrush,
                Width  = 250,
                Height = 250
            };

            chromaRect.SetBinding( FrameworkElement.WidthProperty,
                new Binding { Path = new PropertyPath( "ActualWidth" ), Source = overlayPanel } );
            chromaRect.SetBinding( FrameworkElement.HeightProperty,
                new Binding { Path = new PropertyPath( "ActualHeight" ), Source = overlayPanel } );

            // Removing before adding keeps a single handler when the same panel is tracked again.
            overlayPanel.Unloaded -= OverlayPanel_Unloaded;
            overlayPanel.Unloaded += OverlayPanel_Unloaded;

            // The Tag links each rectangle to its panel; FindChromaRectangle and Untrack look it
            // up by this reference.
            chromaRect.Tag = overlayPanel;

            SubscribeOverlayPanel( overlayPanel );

            // Positioned before being added, so the hole does not first appear at the canvas
            // origin.
            MoveChromaRectangle( overlayPanel, chromaRect );
            Children.Add( chromaRect );
        }

        /// <summary>
        /// Unloading stops tracking; the panel's Loaded handler calls Track again if it is loaded
        /// again.
        /// </summary>
        private void OverlayPanel_Unloaded( object sender, RoutedEventArgs e )
        {
            OverlayPanel overlayPanel = ( OverlayPanel )sender;
            overlayPanel.Unloaded -= OverlayPanel_Unloaded;
            Untrack( overlayPanel );
        }

        private void OverlayPanel_VideoMoved( object sender, EventArgs e )
        {
            OverlayPanel overlayPanel = sender as OverlayPanel;
            if( overlayPanel is null )
            {
                return;
            }

            MoveChromaRectangle( overlayPanel );
        }

        public void Untrack( OverlayPanel overlayPanel )
        {
            UnsubscribeOverlayPanel( overlayPanel );

            // Every child must be a Rectangle, or the cast in this loop throws. The break stops
            // enumeration right after the collection changes, so only the first match is removed.
            foreach( Rectangle child in Children )
            {
                if( child.Tag == overlayPanel )
                {
                    Children.Remove( child );
                    break;
                }
            }
        }

        private void OverlayPanel_SizeChanged( object sender, SizeChangedEventArgs ars )
        {
            OverlayPanel overlayPanel = ( OverlayPanel )sender;
            MoveChromaRectangle( overlayPanel );
        }

        /// <summary>
        /// Moves the chroma rectangle to be acurately positioned in front of the overlay panel.
        /// </summary>
        /// <param name="overlayPanel"></param>
        private void MoveChromaRectangle( OverlayPanel overlayPanel )
        {
            Rectangle chromaRect = FindChromaRectangle( overlayPanel );
            if( chromaRect is null )
            {
                return;
            }

            MoveChromaRectangle( overlayPanel, chromaRect );
        }

        /// <summary>
        /// Moves the chroma rectangle to be acurately positioned in front of the overlay panel.
        /// </summary>
        /// <param name="overlayPanel"></param>
        /// <param name="chromaRect"></param>
        private void MoveChromaRectangle( OverlayPanel overlayPanel, Rectangle chromaRect )
        {
            // TransformToVisual throws when the panel and this canvas share no visual ancestor. A
            // failure is only logged, and the hole stays where it was.
            try
            {
                // Move the hole to where ever the overlay panel is.
                var globalOverlayCoordinates = overlayPanel.TransformToVisual( this ).Transform( new Point( 0, 0 ) );
                if( chromaRect is not null )
                {
                    SetLeft( chromaRect, globalOverlayCoordinates.X );
                    SetTop( chromaRect, globalOverlayCoordinates.Y );
                }
            }
            catch( Exception e )
            {
                Log.DebugException( "Could not reposition chroma key hole.", e );
            }
        }

        /// <summary>
        /// Finds the chroma rectangle that is moved based on the overlay panel.
        /// </summary>
        /// <param name="overlayPanel"></param>
        /// <returns></returns>
        private Rectangle FindChromaRectangle( OverlayPanel overlayPanel )
        {
            // Every child must be a Rectangle, or this cast throws. Null means the panel is not
            // tracked.
            foreach( Rectangle rect in Children )
            {
                if( rect.Tag == overlayPanel )
                {
                    return rect;
                }
            }

            return null;
        }

        /// <summary>
        /// Hosting outside a Window throws here. Hooking Closed lets bindings and panel
        /// subscriptions be released when the window closes.
        /// </summary>
        private void VideoWindowBackground_Loaded( object sender, RoutedEventArgs e )
        {
            Window window = Window.GetWindow( this );
            if( window is null )
            {
                throw new InvalidOperationException( "Cannot find associated window." );
            }

            // Remove then add keeps one handler if Loaded fires more than once.
            window.Closed -= Window_Closed;
            window.Closed += Window_Closed;
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            ( ( Window )sender ).Closed -= Window_Closed;

            // Rectangles stay as children; only their bindings and the panel subscriptions are
            // released.
            foreach( Rectangle rect in Children )
            {
                // Free bindings on the rectangle and this.
                BindingOperations.ClearAllBindings( rect );
                // Unregister from events on the overlays.
                if( rect.Tag is OverlayPanel overlay )
                {
                    UnsubscribeOverlayPanel( overlay );
                }
            }

            BindingOperations.ClearAllBindings( this );
        }

        private void UnsubscribeOverlayPanel( OverlayPanel overlayPanel )
        {
            overlayPanel.SizeChanged -= OverlayPanel_SizeChanged;
            overlayPanel.VideoMoved -= OverlayPanel_VideoMoved;
        }

        private void SubscribeOverlayPanel( OverlayPanel overlayPanel )
        {
            // Unsubscribing first means tracking the same panel twice still leaves one handler per
            // event.
            UnsubscribeOverlayPanel( overlayPanel );

            overlayPanel.SizeChanged += OverlayPanel_SizeChanged;
            overlayPanel.VideoMoved += OverlayPanel_VideoMoved;
        }
    }
}
