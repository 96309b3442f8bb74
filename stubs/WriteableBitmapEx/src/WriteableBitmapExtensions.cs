// Stand-in for WriteableBitmapEx's drawing extensions on WriteableBitmap: clear, lines, polylines, rectangles,
// ellipses and polygons, drawn into the Pbgra32 back buffer and clipped to the bitmap. An int colour is written as
// given (premultiplied ARGB); a Color is premultiplied first.
using System.Windows.Media;

namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        public static BitmapContext GetBitmapContext(this WriteableBitmap bmp) => new BitmapContext(bmp);

        public static int ConvertColor(Color color)
        {
            var a = color.A;
            return (a << 24) | ((color.R * a / 255) << 16) | ((color.G * a / 255) << 8) | (color.B * a / 255);
        }

        /// <summary>Makes every pixel transparent.</summary>
        public static void Clear(this WriteableBitmap bmp)
        {
            using (var context = bmp.GetBitmapContext())
                for (var y = 0; y < context.Height; y++)
                    context.Span(0, context.Width - 1, y, 0);
        }

        public static void DrawLine(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color) =>
            DrawLine(bmp, x1, y1, x2, y2, ConvertColor(color));

        /// <summary>Bresenham's line from (x1,y1) to (x2,y2), both ends included.</summary>
        public static void DrawLine(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            using (var context = bmp.GetBitmapContext())
            {
                int dx = Math.Abs(x2 - x1), dy = -Math.Abs(y2 - y1);
                int sx = x1 < x2 ? 1 : -1, sy = y1 < y2 ? 1 : -1;
                var error = dx + dy;
                while (true)
                {
                    context.Set(x1, y1, color);
                    if (x1 == x2 && y1 == y2)
                        break;
                    var e2 = 2 * error;
                    if (e2 >= dy)
                    {
                        error += dy;
                        x1 += sx;
                    }
                    if (e2 <= dx)
                    {
                        error += dx;
                        y1 += sy;
                    }
                }
            }
        }

        /// <summary>Lines between consecutive points of a flat x,y,x,y array.</summary>
        public static void DrawPolyline(this WriteableBitmap bmp, int[] points, Color color)
        {
            var c = ConvertColor(color);
            using (bmp.GetBitmapContext())
                for (var i = 2; i + 1 < points.Length; i += 2)
                    DrawLine(bmp, points[i - 2], points[i - 1], points[i], points[i + 1], c);
        }

        public static void DrawRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            var c = ConvertColor(color);
            using (var context = bmp.GetBitmapContext())
            {
                context.Span(x1, x2, y1, c);
                context.Span(x1, x2, y2, c);
                for (var y = Math.Min(y1, y2); y <= Math.Max(y1, y2); y++)
                {
                    context.Set(x1, y, c);
                    context.Set(x2, y, c);
                }
            }
        }

        public static void FillRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            using (var context = bmp.GetBitmapContext())
                for (var y = Math.Min(y1, y2); y <= Math.Max(y1, y2); y++)
                    context.Span(x1, x2, y, color);
        }

        public static void DrawEllipse(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color) =>
            Ellipse(bmp, x1, y1, x2, y2, ConvertColor(color), false);

        public static void FillEllipse(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color) =>
            Ellipse(bmp, x1, y1, x2, y2, color, true);

        /// <summary>The ellipse inside the box (x1,y1)-(x2,y2), row by row; an outline joins each row's ends to the last row's.</summary>
        private static void Ellipse(WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color, bool fill)
        {
            double cx = (x1 + x2) / 2.0, cy = (y1 + y2) / 2.0;
            double rx = Math.Abs(x2 - x1) / 2.0, ry = Math.Abs(y2 - y1) / 2.0;
            using (var context = bmp.GetBitmapContext())
            {
                int? lastLeft = null, lastRight = null;
                for (var y = (int)Math.Ceiling(cy - ry); y <= (int)Math.Floor(cy + ry); y++)
                {
                    var dy = ry == 0 ? 0 : (y - cy) / ry;
                    var half = rx * Math.Sqrt(Math.Max(0, 1 - dy * dy));
                    var left = (int)Math.Round(cx - half);
                    var right = (int)Math.Round(cx + half);
                    if (fill)
                    {
                        context.Span(left, right, y, color);
                        continue;
                    }
                    context.Span(lastLeft ?? left, left, y, color);
                    context.Span(lastRight ?? right, right, y, color);
                    lastLeft = left;
                    lastRight = right;
                }
                if (!fill && lastLeft != null)
                    context.Span(lastLeft.Value, lastRight.Value, (int)Math.Floor(cy + ry), color);
            }
        }

        /// <summary>Fills the closed polygon of a flat x,y,x,y array by scan lines (even-odd rule).</summary>
        public static void FillPolygon(this WriteableBitmap bmp, int[] points, Color color)
        {
            var c = ConvertColor(color);
            var count = points.Length / 2;
            if (count < 3)
                return;
            int top = int.MaxValue, bottom = int.MinValue;
            for (var i = 0; i < count; i++)
            {
                top = Math.Min(top, points[2 * i + 1]);
                bottom = Math.Max(bottom, points[2 * i + 1]);
            }
            using (var context = bmp.GetBitmapContext())
            {
                var crossings = new System.Collections.Generic.List<int>();
                for (var y = Math.Max(top, 0); y <= Math.Min(bottom, context.Height - 1); y++)
                {
                    crossings.Clear();
                    var scan = y + 0.5;
                    for (var i = 0; i < count; i++)
                    {
                        int ax = points[2 * i], ay = points[2 * i + 1];
                        int bx = points[(2 * i + 2) % (2 * count)], by = points[(2 * i + 3) % (2 * count)];
                        if ((ay <= scan) != (by <= scan))
                            crossings.Add((int)Math.Round(ax + (scan - ay) * (bx - ax) / (double)(by - ay)));
                    }
                    crossings.Sort();
                    for (var i = 0; i + 1 < crossings.Count; i += 2)
                        context.Span(crossings[i], crossings[i + 1], y, c);
                }
            }
        }
    }
}
