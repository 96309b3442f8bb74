/*
 * Positions a content element in a map view's overlay so that it opens away from the screen edges
 * around its anchor point. Each time the element's visibility changes and it is shown, it reads
 * its overlay anchor, converts it to screen coordinates, and picks its alignments from that
 * position.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using VxMap.UI.Utilities;

namespace VxMap.UI.Controls
{
    public class CalloutContentControl : ContentControl
    {
        public static readonly DependencyProperty MapViewProperty = DependencyProperty.Register(
            "MapView",
            typeof(MapView),
            typeof(CalloutContentControl),
            new PropertyMetadata(null)
        );

        public CalloutContentControl()
        {
            // Fires both when the element is shown and when it is hidden. The handler filters out
            // the hidden case.
            IsVisibleChanged += OnIsVisibleChanged;
        }

        public MapView MapView
        {
            get => (MapView)GetValue(MapViewProperty);
            set => SetValue(MapViewProperty, value);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (MapView == null ||
                Visibility != Visibility.Visible)
            {
                return;
            }

            try
            {
                var mapPoint = GeoView.GetViewOverlayAnchor(this);
                var position = MapView.LocationToScreen(mapPoint);

                // This splits at the middle of the map view. For example, with a width of 800, an
                // anchor at X 500 gives Left and one at X 300 gives Right.
                HorizontalAlignment = position.X > MapView.ActualWidth / 2 ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                // Bottom is used when the element's current height would reach past the top of the
                // view. For example, an anchor at Y 40 with a height of 60 gives 40 - 60 <= 0.
                VerticalAlignment = position.Y - ActualHeight <= 0 ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            }
            catch
            {
                // If reading the anchor or converting it throws, this fixed centered-top placement
                // is used instead.
                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Top;
            }
        }
    }
}
