/*
 * Maps normalized points for video turned 90 degrees. Output X is one minus the input Y, times the
 * width, and output Y is the input X times the height; each is shifted by the offset and
 * truncated. So (nx, ny) becomes (width times (1 minus ny), height times nx) plus the offset.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal class Rotate90Translator : IRotationTranslator
    {
        public VideoRotation Rotation => VideoRotation.Rotate90;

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
            double x = bottomRight.X, y = upperLeft.Y;

            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, y),
                Y = TranslateY(viewSize, viewOffset, x)
            };

            return translated;
        }

        /// <summary>
        /// The upper-left takes its X from the bottom-right Y, because mirroring turns the largest
        /// input Y into the smallest output X, and its Y from the upper-left X. Example with a 100
        /// by 100 view at the origin and corners (0.1, 0.2) and (0.4, 0.6): the upper-left is (40,
        /// 10) and the bottom-right is (80, 40).
        /// </summary>
        public Point ApplyUpperLeft(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            double x = bottomRight.Y, y = upperLeft.X;
            var translated = new Point
            {
                X = TranslateX(viewSize, viewOffset, x),
                Y = TranslateY(viewSize, viewOffset, y)
            };

            return translated;
        }

        private int TranslateX(Size viewSize, Point viewOffset, double yNorm)
        {
            // An input Y of 1 mirrors to 0 and maps exactly to the offset X.
            var invertedY = 1 - yNorm;
            double result = invertedY.Equals(0) ? viewOffset.X : viewSize.Width * invertedY + viewOffset.X;
            return (int)result;
        }

        private int TranslateY(Size viewSize, Point viewOffset, double xNorm)
        {
            // the xNorm == 0 hack is necessary to prevent off-by-one errors when not using pan / tilt / zoom
            double result = xNorm.Equals(0) ? viewOffset.Y : viewSize.Height * xNorm + viewOffset.Y;
            return (int)result;
        }
    }
}
