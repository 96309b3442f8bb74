/*
 * Maps normalized points for video turned 180 degrees. Each axis is mirrored to one minus its
 * value, then scaled by the view size, shifted by the offset and truncated to an integer. The flip
 * swaps corners, so the output upper-left comes from the input bottom-right and the reverse, which
 * keeps the upper-left above and left of the bottom-right.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal class Rotate180Translator : IRotationTranslator
    {
        public VideoRotation Rotation => VideoRotation.Rotate180;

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
                X = TranslateX(viewSize, viewOffset, upperLeft.X),
                Y = TranslateY(viewSize, viewOffset, upperLeft.Y)
            };

            return translated;
        }

        /// <summary>
        /// Example with a 100 by 100 view at the origin: bottom-right (0.4, 0.6) becomes upper-left
        /// (60, 40), and upper-left (0.1, 0.2) becomes bottom-right (90, 80).
        /// </summary>
        public Point ApplyUpperLeft(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, bottomRight.X),
                Y = TranslateY(viewSize, viewOffset, bottomRight.Y)
            };

            return translated;
        }

        private int TranslateX(Size viewSize, Point viewOffset, double xNorm)
        {
            // the xNorm == 0 hack is necessary to prevent off-by-one errors when not using pan / tilt / zoom
            double invertedX = 1 - xNorm;
            // An input of 1 mirrors to 0 and lands exactly on the offset; an input of 0 mirrors to
            // 1 and lands one full width past it.
            double result = invertedX.Equals(0) ? viewOffset.X : viewSize.Width * invertedX + viewOffset.X;
            return (int)result;
        }

        private int TranslateY(Size viewSize, Point viewOffset, double yNorm)
        {
            double invertedY = 1 - yNorm;
            double result = invertedY.Equals(0) ? viewOffset.Y : viewSize.Height * invertedY + viewOffset.Y;
            return (int)result;
        }
    }
}
