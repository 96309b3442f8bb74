/*
 * Maps normalized points for video turned 270 degrees. Output X is the input Y times the width,
 * and output Y is one minus the input X, times the height; each is shifted by the offset and
 * truncated. So (nx, ny) becomes (width times ny, height times (1 minus nx)) plus the offset.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal class Rotate270Translator : IRotationTranslator
    {
        public VideoRotation Rotation => VideoRotation.Rotate270;

        public Point Apply(Point viewOffset, Size viewSize, System.Windows.Point normalizedPoint)
        {
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, normalizedPoint.Y),
                Y = TranslateY(viewSize, viewOffset, normalizedPoint.X)
            };

            return translated;
        }

        public Point ApplyBottomRight(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            // The bottom-right takes its X from the bottom-right Y and its Y from the upper-left
            // X, because mirroring turns the smallest input X into the largest output Y.
            double x = upperLeft.X, y = bottomRight.Y;
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, y),
                Y = TranslateY(viewSize, viewOffset, x)
            };

            return translated;
        }

        /// <summary>
        /// The upper-left takes its X from the upper-left Y and its Y from the bottom-right X.
        /// Example with a 100 by 100 view at the origin and corners (0.1, 0.2) and (0.4, 0.6): the
        /// upper-left is (20, 60) and the bottom-right is (60, 90).
        /// </summary>
        public Point ApplyUpperLeft(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            double x = upperLeft.Y, y = bottomRight.X;

            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, x),
                Y = TranslateY(viewSize, viewOffset, y)
            };

            return translated;
        }

        private int TranslateX(Size viewSize, Point viewOffset, double yNorm)
        {
            // the yNorm == 0 hack is necessary to prevent off-by-one errors when not using pan / tilt / zoom
            double result = yNorm.Equals(0) ? viewOffset.X : viewSize.Width * yNorm + viewOffset.X;
            return (int)result;
        }

        private int TranslateY(Size viewSize, Point viewOffset, double xNorm)
        {
            var invertedX = 1 - xNorm;
            double result = invertedX.Equals(0) ? viewOffset.Y : viewSize.Height * invertedX + viewOffset.Y;
            return (int)result;
        }
    }
}
