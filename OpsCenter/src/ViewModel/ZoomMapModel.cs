/*
 * A plain data holder for a zoom map: its width, height and background opacity, an integer and a
 * double coordinate pair, three column and three row values, and a bitmap image. Every property is
 * freely settable, with no logic or checks.
 */
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.ViewModel
{
    class ZoomMapModel
    {
        public double ZoomMapWidth { get; set; }
        public double ZoomMapHeight { get; set; }
        public double BackgroundOpacity { get; set; }

        public int X { get; set; }
        public int Y { get; set; }
        public double ZX { get; set; }
        public double ZY { get; set; }

        public double Col0 { get; set; }
        public double Col1 { get; set; }
        public double Col2 { get; set; }

        public double Row0 { get; set; }
        public double Row1 { get; set; }
        public double Row2 { get; set; }

        public BitmapSource PIPImage { get; set; }
    }
}
