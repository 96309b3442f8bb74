/*
 * Renders a WPF visual into a premultiplied BGRA pixel buffer sized by the visual's DPI,
 * optionally shifting it by a crop offset, and packs the bytes with width, height, stride and DPI
 * into an ImageData. The instance Rasterize drives the work: GetBitmapSource renders and freezes a
 * RenderTargetBitmap, the static Rasterize copies its pixels out, and, when the SaveGraphicsToFile
 * setting is on, WriteBitmap saves each result as a numbered TIFF. All of this runs synchronously,
 * and the result is wrapped in an already completed task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Dranetia.Phoenix.UI.Tucson.UpdateManagers;
// ReSharper disable IdentifierTypo
// ReSharper disable StringLiteralTypo
using PixelFormats = System.Windows.Media.PixelFormats;

namespace Dranetia.Phoenix.UI.Tucson.Rasterizer
{
    public class RawRasterizer : IRasterizer
    {
        /// <summary>
        /// Supplies the offset at which the visual is drawn when the clip does not start at the
        /// origin.
        /// </summary>
        private readonly RegionCalculator _regionCalculator = new RegionCalculator();

        /// <summary>
        /// Virtual so a subclass can post-process the buffer; RleRawRasterizer awaits this result
        /// and compresses its pixels in place.
        /// </summary>
        public virtual Task<ImageData> Rasterize(IRasterizable rasterizable, Rect sourceBounds, Rect clipBounds)
        {
            Visual visual = rasterizable.Visual;
            double dpi = visual.GetDpi();
            // GetBitmapSource returns null for Rect.Empty bounds, and Rasterize(BitmapSource)
            // then returns an empty image.
            ImageData image = Rasterize(GetBitmapSource(visual, sourceBounds, clipBounds, dpi));

            // The DPI is truncated toward zero, so 143.9 is stored as 143.
            image.Dpi = (int)dpi;

            if (Settings.Default.SaveGraphicsToFile)
            {
                WriteBitmap(image);
            }

            return Task.FromResult(image);
        }

        /// <summary>
        /// Stride is the row length in bytes, rounded up to whole bytes: a 100-pixel row at 32 bits
        /// per pixel gives (3200 + 7) / 8 = 400. A null source yields an empty buffer, with width,
        /// height and stride left at 0.
        /// </summary>
        public static ImageData Rasterize(BitmapSource bitmapSource)
        {
            if (bitmapSource == null)
            {
                return new ImageData { Pixels = new byte[0] };
            }

            int width = bitmapSource.PixelWidth;
            int height = bitmapSource.PixelHeight;
            int stride = (width * bitmapSource.Format.BitsPerPixel + 7) / 8;

            byte[] pixels = new byte[height * stride];
            // Copies every row, starting at row 0, into the array at exactly stride bytes per row,
            // so the array length is height * stride.
            bitmapSource.CopyPixels(pixels, stride, 0);

            return new ImageData
            {
                Pixels = pixels,
                Stride = stride,
                Height = height,
                Width = width
            };
        }

        private BitmapSource GetBitmapSource(Visual source, Rect sourceBounds, Rect clipBounds, double dpi)
        {
            if (sourceBounds == Rect.Empty)
            {
                return null;
            }

            // The bitmap covers the smaller of the clip and source sizes, converted from
            // device-independent units (96 per inch) to pixels: 200 units at 144 DPI gives 200 *
            // 144 / 96 = 300 pixels. The int casts drop any fractional pixel.
            var width = Math.Min(clipBounds.Width, sourceBounds.Width);
            var height = Math.Min(clipBounds.Height, sourceBounds.Height);

            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)(width * dpi / 96), (int)(height * dpi / 96), dpi, dpi, PixelFormats.Pbgra32);
            var x1y1 = _regionCalculator.GetCropBounds(sourceBounds, clipBounds);

            // With a zero offset the visual is rendered as is. Otherwise it is painted through an
            // unstretched, untiled VisualBrush into a rectangle placed at the offset with the
            // source's size, so the visual appears shifted and anything outside the bitmap is cut
            // off.
            if (x1y1.X == 0 && x1y1.Y == 0)
            {
                renderBitmap.Render(source);
            }
            else
            {
                var drawingVisual = new DrawingVisual();
                var brush = new VisualBrush(source);

                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    brush.TileMode = TileMode.None;
                    brush.Stretch = Stretch.None;
                    dc.DrawRectangle(brush, null, new Rect(new Point(x1y1.X, x1y1.Y), new Size(sourceBounds.Width, sourceBounds.Height)));
                }

                renderBitmap.Render(drawingVisual);
            }

            // Freezing makes the bitmap read-only, which lets threads other than the rendering one
            // read it.
            if (renderBitmap.CanFreeze) renderBitmap.Freeze();
            GraphicsDebug.SetDebugContent(renderBitmap);

            return renderBitmap;
        }

        /// <summary>
        /// Shared by all instances. It keeps counting after the folder is cleared, so file names
        /// keep growing, and FileMode.Create overwrites any file that already has the same name.
        /// </summary>
        private static int _imageFileNum;
        private const int MAX_IMAGE_FILES = 1000;

        /*Used for debugging rasterized source for Graphics Manager. If the setting is enabled, Graphics Manager will write tif files to C:/images,
          Once 1000 files are written the folder is cleared*/
        private void WriteBitmap(ImageData img)
        {
            if (!Directory.Exists(@"C:\images"))
            {
                Directory.CreateDirectory(@"C:\images");
            }

            string[] files = Directory.GetFiles(@"C:\images");
            // Once the folder holds 1000 or more files, all of them are deleted before the next
            // write. A file that cannot be deleted is skipped.
            if (files.Length >= MAX_IMAGE_FILES)
            {
                foreach (var file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            // The stride is computed for 32 bits per pixel, which matches the Pbgra32 format
            // passed to BitmapSource.Create.
            int stride = (img.Width * 32 + 7) / 8;
            BitmapPalette myPalette = new BitmapPalette(new List<Color>{Colors.Red, Colors.Blue, Colors.Green});
            var bitmapSource = BitmapSource.Create(img.Width, img.Height, 96, 96, PixelFormats.Pbgra32, myPalette, img.Pixels, stride);

            using (FileStream stream = new FileStream(@"C:\images\"+ "gcs_"+_imageFileNum+".tif", FileMode.Create))
            {
                TiffBitmapEncoder encoder = new TiffBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(stream);
            }
            _imageFileNum++;
        }
    }
}
