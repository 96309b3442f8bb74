// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.UI.Controls.Callout: the content control a map view
// shows at a map location, with the arrange step that places it over the view.
using System.Windows;
using System.Windows.Controls;

namespace Esri.ArcGISRuntime.UI.Controls
{
    public enum LocationVisibility
    {
        None,
        Visible
    }

    public class ViewOverlayArrangeParameters
    {
        public ViewOverlayArrangeParameters(Point position, LocationVisibility visibility)
        {
            Position = position;
            Visibility = visibility;
        }

        /// <summary>Where the callout's location lies on the screen.</summary>
        public Point Position { get; }

        public LocationVisibility Visibility { get; }
    }

    public class Callout : ContentControl
    {
        /// <summary>Shows the callout at its location when the location is on screen, else hides it.</summary>
        protected virtual void OnArrangeOverlay(ViewOverlayArrangeParameters parameters)
        {
            Visibility = parameters.Visibility == LocationVisibility.None ? Visibility.Collapsed : Visibility.Visible;
            RenderTransform = new System.Windows.Media.TranslateTransform(parameters.Position.X, parameters.Position.Y);
        }
    }
}
