// Stand-in for WriteableBitmapEx's BitmapFactory and BitmapContext: Pbgra32 bitmaps, and a lock on a bitmap's back
// buffer that nested drawing calls share; the outermost one marks the bitmap changed and unlocks it.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Media.Imaging
{
    public static class BitmapFactory
    {
        public static WriteableBitmap New(int pixelWidth, int pixelHeight) =>
            new WriteableBitmap(Math.Max(pixelWidth, 1), Math.Max(pixelHeight, 1), 96, 96, PixelFormats.Pbgra32, null);

        public static WriteableBitmap ConvertToPbgra32Format(BitmapSource source) =>
            source.Format == PixelFormats.Pbgra32 ? new WriteableBitmap(source)
                : new WriteableBitmap(new FormatConvertedBitmap(source, PixelFormats.Pbgra32, null, 0));
    }

    public sealed unsafe class BitmapContext : IDisposable
    {
        private static readonly Dictionary<WriteableBitmap, int> Depth = new Dictionary<WriteableBitmap, int>();
        private readonly WriteableBitmap _bitmap;

        internal BitmapContext(WriteableBitmap bitmap)
        {
            _bitmap = bitmap;
            lock (Depth)
            {
                Depth.TryGetValue(bitmap, out var depth);
                if (depth == 0)
                    bitmap.Lock();
                Depth[bitmap] = depth + 1;
            }
            Width = bitmap.PixelWidth;
            Height = bitmap.PixelHeight;
            Stride = bitmap.BackBufferStride / 4;
            Pixels = (int*)bitmap.BackBuffer;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>Pixels per row of the back buffer.</summary>
        public int Stride { get; }

        public int* Pixels { get; }

        public void Dispose()
        {
            lock (Depth)
            {
                var depth = Depth[_bitmap] - 1;
                if (depth > 0)
                {
                    Depth[_bitmap] = depth;
                    return;
                }
                Depth.Remove(_bitmap);
            }
            _bitmap.AddDirtyRect(new Int32Rect(0, 0, Width, Height));
            _bitmap.Unlock();
        }

        /// <summary>Sets one pixel; points outside the bitmap are skipped.</summary>
        internal void Set(int x, int y, int color)
        {
            if (x >= 0 && y >= 0 && x < Width && y < Height)
                Pixels[y * Stride + x] = color;
        }

        /// <summary>Sets the pixels from x1 to x2 of row y, clipped to the bitmap.</summary>
        internal void Span(int x1, int x2, int y, int color)
        {
            if (y < 0 || y >= Height)
                return;
            if (x1 > x2)
            {
                var t = x1;
                x1 = x2;
                x2 = t;
            }
            for (var x = Math.Max(x1, 0); x <= Math.Min(x2, Width - 1); x++)
                Pixels[y * Stride + x] = color;
        }
    }
}
