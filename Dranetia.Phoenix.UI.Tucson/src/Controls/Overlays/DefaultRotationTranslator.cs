/*
 * Maps normalized points to integer pixel positions with no rotation: each axis is scaled by the
 * view size, shifted by the view offset, then truncated to an integer. Each corner method
 * translates only the corner it is named for and ignores the other.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal class DefaultRotationTranslator : IRotationTranslator
    {
        public VideoRotation Rotation => VideoRotation.None;

        public Point Apply(Point viewOffset, Size viewSize, System.Windows.Point normalizedPoint)
        {
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, normalizedPoint.X),
                Y = TranslateY(viewSize, viewOffset, normalizedPoint.Y)
            };

            return translated;
        }

        public Point ApplyBottomRight(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, bottomRight.X),
                Y = TranslateY(viewSize, viewOffset, bottomRight.Y)
            };

            return translated;
        }

        public Point ApplyUpperLeft(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, upperLeft.X),
                Y = TranslateY(viewSize, viewOffset, upperLeft.Y)
            };

            return translated;
        }

        /// <summary>
        /// Example: width 640, offset X 10 and xNorm 0.5 give 330, while xNorm 0.999 gives 649.36,
        /// which becomes 649. A zero input returns the offset X directly.
        /// </summary>
        private int TranslateX(Size viewSize, Point viewOffset, double xNorm)
        {
            // the xNorm == 0 hack is necessary to prevent off-by-one errors when not using pan / tilt / zoom, just the ordinary X axis
            double result = xNorm.Equals(0) ? viewOffset.X : viewSize.Width * xNorm + viewOffset.X;
            // The int cast truncates toward zero, so fractional pixels are dropped rather than
            // rounded.
            return (int) result;
        }

        private int TranslateY(Size viewSize, Point viewOffset, double yNorm)
        {
            // The same rule applies on the vertical axis: height 480, offset Y 0 and yNorm 0.25
            // give 120.
            double result = yNorm.Equals(0) ? viewOffset.Y : viewSize.Height * yNorm + viewOffset.Y;
            return (int) result;
        }
    }
}
