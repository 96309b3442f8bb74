/*
 * Holds the current view size and a rotation-specific translator, and turns normalized points or
 * rectangle corners into pixel positions by passing the stored offset and size to that translator.
 * Update replaces the size. ApplyRotation swaps the translator and tells the caller whether
 * overlays need redrawing. The offset starts at the origin and the size at zero, so every
 * translation before the first Update lands on the offset.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal class DrawingCanvasPointTranslator
    {
        /// <summary>
        /// Translate, Update and ApplyRotation take this lock, so reads and replacements of the
        /// size and translator inside them do not interleave.
        /// </summary>
        protected readonly object _lock = new object();

        private Size _videoViewSize;
        private Point _videoViewLocation;
        private IRotationTranslator _rotationTranslator;

        public DrawingCanvasPointTranslator(VideoRotation rotation)
        {
            _rotationTranslator = GetRotationTranslator(rotation);
            _videoViewSize = new Size {Width = 0, Height = 0};
            _videoViewLocation = new Point {X = 0, Y = 0};
        }

        public VideoRotation Rotation => _rotationTranslator.Rotation;

        public Point Translate(System.Windows.Point point)
        {
            lock (_lock)
            {
                return _rotationTranslator.Apply(_videoViewLocation, _videoViewSize, point);
            }
        }

        public Point TranslateUpperLeft(System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            return _rotationTranslator.ApplyUpperLeft(_videoViewLocation, _videoViewSize, upperLeft, bottomRight);
        }

        public Point TranslateBottomRight(System.Windows.Point upperLeft, System.Windows.Point bottomRight)
        {
            return _rotationTranslator.ApplyBottomRight(_videoViewLocation, _videoViewSize, upperLeft, bottomRight);
        }

        public void Update(Size size)
        {
            lock (_lock)
            {
                _videoViewSize = size;
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the rotation is already current. Otherwise the
        /// previous rotation is read before the swap, because the old translator is the only record
        /// of it.
        /// </summary>
        public bool ApplyRotation(VideoRotation rotation)
        {
            lock (_lock)
            {
                if (_rotationTranslator.Rotation != rotation)
                {
                    var previous = _rotationTranslator.Rotation;
                    _rotationTranslator = GetRotationTranslator(rotation);

                    return ShouldRedraw(previous, rotation);
                }
            }

            return false;
        }

        /// <summary>
        /// Rotate90, Rotate180 and Rotate270 get their own translators; None and any unlisted value
        /// fall back to the unrotated one.
        /// </summary>
        private IRotationTranslator GetRotationTranslator(VideoRotation rotation)
        {
            switch (rotation)
            {
                case VideoRotation.Rotate90:
                    return new Rotate90Translator();
                case VideoRotation.Rotate270:
                    return new Rotate270Translator();

                case VideoRotation.Rotate180:
                    return new Rotate180Translator();

                case VideoRotation.None:
                default:
                    return new DefaultRotationTranslator();
            }
        }

        /// <summary>
        /// Only reached when the rotation actually changed, so a square view redraws on every
        /// change. Other views redraw only for 90 to 270, 180 to None, or the reverse. For a 640 by
        /// 480 view, None to Rotate180 returns true but None to Rotate90 returns false.
        /// </summary>
        private bool ShouldRedraw(VideoRotation previous, VideoRotation updated)
        {
            if (_videoViewSize.Width == _videoViewSize.Height)
            {
                return true;
            }

            // if transitioning between 90 and 270 (or visa versa) and the shape isn't a square, it will require a redraw
            if ((previous == VideoRotation.Rotate90 && updated == VideoRotation.Rotate270) || (previous == VideoRotation.Rotate270 && updated == VideoRotation.Rotate90))
            {
                return true;
            }

            // if transitioning between 180 and 0 (or visa versa) and the shape isn't a square, it will require a redraw
            if ((previous == VideoRotation.Rotate180 && updated == VideoRotation.None) || (previous == VideoRotation.None && updated == VideoRotation.Rotate180))
            {
                return true;
            }

            return false;
        }
    }
}
