/*
 * Describes one display as a rectangle in desktop coordinates, with an orientation, id and index,
 * and answers overlap queries against rectangles or other monitors. The constructor rejects a
 * non-positive size and then derives GlobalBounds once from TopLeft, Width and Height. Those three
 * have private setters, so the bounds stay in step with them. Equality and hashing use only Id.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    public class Monitor
    {
        public int Id { get; private set; }

        public Point TopLeft { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public Rect GlobalBounds { get; private set; }

        public ScreenOrientation Orientation { get; private set; }
        
        public string DeviceName { get; set; }

        public int Index { get; set; }

        public Monitor(int id, int index, Point topLeft, int width, int height, ScreenOrientation orientation = ScreenOrientation.Angle0, string name = "")
        {
            if (width <= 0)
                throw new ArgumentException("Width must be greater than zero", nameof(width));
            if (height <= 0)
                throw new ArgumentException("Height must be greater than zero", nameof(height));

            Id = id;
            Index = index;
            TopLeft = topLeft;
            Width = width;
            Height = height;
            Orientation = orientation;
            DeviceName = name;

            InitializeCalculatedFields();
        }

        /// <summary>
        /// Placeholder with id and index -1 and a 1x1 rectangle at the origin, so it passes the
        /// size checks and also reports IsPrimary.
        /// </summary>
        internal Monitor() : this(-1, -1, new Point(), 1, 1)
        {
        }

        private void InitializeCalculatedFields()
        {
            GlobalBounds = new Rect(TopLeft.X, TopLeft.Y, Width, Height);
        }

        public Rect Intersection(Rect region)
        {
            // Monitors that only share an edge intersect in a zero-width or zero-height rect, for
            // example (0,0,1920,1080) and (1920,0,1920,1080), and that is mapped to Rect.Empty so
            // they do not count as overlapping.
            var result = Rect.Intersect(GlobalBounds, region);

            //Return Rect.Empty if no intersection.
            if (result.Height == 0 || result.Width == 0)
                result = Rect.Empty;

            return result;
        }

        public Rect Intersection(Monitor monitor)
        {
            return Intersection(monitor.GlobalBounds);
        }

        /// <summary>
        /// Primary is inferred only from the top-left lying at the desktop origin.
        /// </summary>
        public bool IsPrimary => TopLeft.X == 0 && TopLeft.Y == 0;

        public override bool Equals(object obj)
        {
            var that = obj as Monitor;
            if (that == null)
            {
                return false;
            }

            // Monitors with the same Id are equal even if their geometry differs, and GetHashCode
            // returns Id to match.
            return that.Id.Equals(Id);
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
