using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Mapping
{
    /// <summary>
    /// Makes drag cursors from rendered elements (one per camera type) and hands them out by name.
    /// </summary>
    public class CursorHelper
    {
        private readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>();

        /// <summary>
        /// Renders the element into a cursor with the given hot spot and keeps it under the name.
        /// </summary>
        public Cursor CreateCursor(FrameworkElement element, int xHotSpot, int yHotSpot, string name, bool replace, Cursor fallback)
        {
            if (element == null || (!replace && cursors.ContainsKey(name)))
                return cursors.TryGetValue(name ?? "", out var kept) ? kept : fallback;

            var width = (int)System.Math.Max(1, element.RenderSize.Width);
            var height = (int)System.Math.Max(1, element.RenderSize.Height);
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            byte[] png;
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                png = ms.ToArray();
            }

            // A .cur file: header, one directory entry with the hot spot, then the PNG image.
            var cur = new MemoryStream();
            var w = new BinaryWriter(cur);
            w.Write((ushort)0); w.Write((ushort)2); w.Write((ushort)1);
            w.Write((byte)(width >= 256 ? 0 : width)); w.Write((byte)(height >= 256 ? 0 : height));
            w.Write((byte)0); w.Write((byte)0);
            w.Write((ushort)xHotSpot); w.Write((ushort)yHotSpot);
            w.Write((uint)png.Length); w.Write((uint)22);
            w.Write(png);
            w.Flush();
            cur.Position = 0;

            var cursor = new Cursor(cur);
            cursors[name] = cursor;
            return cursor;
        }

        /// <summary>
        /// The cursor made for this name, or the arrow if none was made.
        /// </summary>
        public Cursor InternalCreateCursor(string name)
        {
            return name != null && cursors.TryGetValue(name, out var cursor) ? cursor : Cursors.Arrow;
        }
    }
}
