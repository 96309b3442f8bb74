using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// The application's cursors: overriding the cursor of the whole application, the cursor shown while dragging,
    /// and cursors made from an element or an image.
    /// </summary>
    public static class CursorHelper
    {
        private const int DefaultCursorSize = 32;

        /// <summary>
        /// The dispatcher of the UI thread; the application sets it at start-up.
        /// </summary>
        public static IDispatcher Dispatcher { get; set; }

        public static Cursor GrabberCursor => Cursors.Hand;

        public static Cursor GrabberClickCursor => Cursors.SizeAll;

        public static Cursor HorizontalScaleCursor => Cursors.SizeWE;

        public static Cursor VerticalScaleCursor => Cursors.SizeNS;

        public static Cursor TimelineBracketsCursor => Cursors.SizeWE;

        /// <summary>
        /// Shows the cursor over the whole application until it is overridden again; null gives the elements back
        /// their own cursors.
        /// </summary>
        public static void OverrideCursor(Cursor cursor)
        {
            Action set = () => Mouse.OverrideCursor = cursor;
            if (Dispatcher == null || Dispatcher.CheckAccess())
            {
                set();
            }
            else
            {
                Dispatcher.Invoke(set);
            }
        }

        /// <summary>
        /// Shows the cursor while dragging; null shows the system's drag cursors.
        /// </summary>
        public static void SetFeedbackCursor(GiveFeedbackEventArgs e, Cursor cursor)
        {
            e.UseDefaultCursors = cursor == null;
            if (cursor != null)
            {
                Mouse.SetCursor(cursor);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A cursor that shows the element as it is drawn now, with its hot spot at the given point. A translucent
        /// cursor is drawn at 70 % opacity; a background brush is drawn behind the element.
        /// </summary>
        public static Cursor CreateCursor(UIElement element, int xHotSpot, int yHotSpot, bool translucent = false, Brush background = null)
        {
            var size = element.RenderSize;
            if (size.Width < 1 || size.Height < 1)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                element.Arrange(new Rect(element.DesiredSize));
                size = element.RenderSize;
            }
            var width = Math.Max(1, (int)Math.Ceiling(size.Width));
            var height = Math.Max(1, (int)Math.Ceiling(size.Height));

            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                if (translucent)
                {
                    context.PushOpacity(0.7);
                }
                if (background != null)
                {
                    context.DrawRectangle(background, null, new Rect(0, 0, width, height));
                }
                context.DrawRectangle(new VisualBrush(element), null, new Rect(0, 0, width, height));
            }
            return CreateCursor(visual, width, height, xHotSpot, yHotSpot);
        }

        /// <summary>
        /// A cursor that shows the image at its own size, with its hot spot at the given point.
        /// </summary>
        public static Cursor CreateCursor(ImageSource image, int xHotSpot, int yHotSpot)
        {
            if (image == null)
            {
                return Cursors.Arrow;
            }
            var width = Math.Max(1, (int)Math.Ceiling(image.Width));
            var height = Math.Max(1, (int)Math.Ceiling(image.Height));
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawImage(image, new Rect(0, 0, width, height));
            }
            return CreateCursor(visual, width, height, xHotSpot, yHotSpot);
        }

        /// <summary>
        /// The cursor under the application resource key: the resource itself when it is a cursor, else a cursor made
        /// from the image with its hot spot in the middle. The arrow when there is no such resource.
        /// </summary>
        public static Cursor CreateCursor(string resourceKey)
        {
            var resource = Application.Current?.TryFindResource(resourceKey);
            if (resource is Cursor cursor)
            {
                return cursor;
            }
            if (resource is ImageSource image)
            {
                return CreateCursor(image, (int)(image.Width / 2), (int)(image.Height / 2));
            }
            return Cursors.Arrow;
        }

        /// <summary>
        /// The cursor shown while dragging data: a small frame beside the pointer.
        /// </summary>
        public static Cursor CreateCursor(IDataObject dataObject)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.PushOpacity(0.7);
                context.DrawRoundedRectangle(Brushes.DimGray, new Pen(Brushes.White, 1), new Rect(8.5, 8.5, 22, 16), 2, 2);
            }
            return CreateCursor(visual, DefaultCursorSize, DefaultCursorSize, 0, 0);
        }

        /// <summary>
        /// Renders the visual and wraps it as a cursor file (.cur holding a PNG image) with the hot spot.
        /// </summary>
        private static Cursor CreateCursor(Visual visual, int width, int height, int xHotSpot, int yHotSpot)
        {
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            byte[] png;
            using (var pngStream = new MemoryStream())
            {
                encoder.Save(pngStream);
                png = pngStream.ToArray();
            }

            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.ASCII, true))
            {
                // ICONDIR: reserved, type 2 (cursor), one image.
                writer.Write((short)0);
                writer.Write((short)2);
                writer.Write((short)1);
                // ICONDIRENTRY: size (0 means 256), colours, reserved, hot spot, data length and offset.
                writer.Write((byte)(width >= 256 ? 0 : width));
                writer.Write((byte)(height >= 256 ? 0 : height));
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)Math.Max(0, Math.Min(xHotSpot, width - 1)));
                writer.Write((short)Math.Max(0, Math.Min(yHotSpot, height - 1)));
                writer.Write(png.Length);
                writer.Write(6 + 16);
                writer.Write(png);
            }
            stream.Position = 0;
            return new Cursor(stream);
        }
    }
}
