/*
 * Renders a visual to a bitmap and copies its pixels into an ImageData. The instance Rasterize
 * reads the visual's DPI and has GetBitmapSource render the region that the source and clip bounds
 * allow. The static Rasterize converts that bitmap, the DPI is stamped on the result, and the
 * image is written out as a TIFF when the SaveGraphicsToFile setting is on. The result is returned
 * as an already completed task, so nothing runs asynchronously.
 */
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.Tucson
{
    /// <summary>
    /// Takes any rasterizable object and rasterizes it to an ImageData.
    /// </summary>
    public class RawRasterizer : IRasterizer
    {
        private readonly RegionCalculator _regionCalculator = new RegionCalculator();

        public virtual Task<ImageData> Rasterize(IRasterizable rasterizable, Rect sourceBounds, Rect clipBounds)
        {
            var visual = rasterizable.Visual;
            var dpi = visual.GetDpi();
            var imageData = Rasterize(GetBitmapSource(visual, sourceBounds, clipBounds, dpi));
            // A null bitmap comes from empty source bounds, so the caller gets a completed task
            // holding null rather than an exception.
            if (imageData == null)
            {
                return Task.FromResult<ImageData>(null);
            }
            // The DPI is truncated to an integer, so 143.9 is stored as 143.
            imageData.Dpi = (int)dpi;

            if (Settings.Default.SaveGraphicsToFile)
            {
                WriteBitmap(imageData);
            }

            return Task.FromResult(imageData);
        }

        public static ImageData Rasterize(BitmapSource bitmapSource)
        {
            // A null source gives a width and height of 0 and a null result.
            var width = bitmapSource?.PixelWidth ?? 0;
            var height = bitmapSource?.PixelHeight ?? 0;
            ImageData imageData = null;
            if (bitmapSource != null)
            {
                // Stride is the length of one row in bytes, rounded up to a whole byte. A
                // 100-pixel-wide Pbgra32 image at 32 bits per pixel gives (3200 + 7) / 8 = 400.
                var stride = ((width * bitmapSource.Format.BitsPerPixel) + 7) / 8;
                var pixels = new byte[height * stride];

                bitmapSource.CopyPixels(pixels, stride, 0);

                imageData = new ImageData
                {
                    Pixels = pixels,
                    Stride = stride,
                    Height = height,
                    Width = width
                };
            }

            return imageData;
        }

        /// <summary>
        /// Returns the rendered BitmapSource, or null if the source bounds are empty.
        /// </summary>
        private BitmapSource GetBitmapSource(Visual source, Rect sourceBounds, Rect clipBounds, double dpi)
        {
            if (sourceBounds == Rect.Empty)
            {
                return null;
            }

            var visualWidth = Math.Min(clipBounds.Width, sourceBounds.Width);
            var visualHeight = Math.Min(clipBounds.Height, sourceBounds.Height);

            // The smaller of the clip and source extents sets each dimension, converted from
            // 96-per-inch units to pixels. A 200-unit width at 144 DPI gives 300 pixels.
            var rtb = new RenderTargetBitmap((int)(visualWidth * dpi / 96), (int)(visualHeight * dpi / 96), dpi, dpi, PixelFormats.Pbgra32);

            var viewPortBounds = _regionCalculator.GetCropBounds(sourceBounds, clipBounds);

            // With a zero crop origin the visual renders directly. Otherwise it is painted through
            // an unstretched, untiled VisualBrush into the crop rectangle, so the offset region
            // lands in the bitmap.
            if (viewPortBounds.X == 0 && viewPortBounds.Y == 0)
            {
                rtb.Render(source);
            }
            else
            {
                var dv = new DrawingVisual();
                var vb = new VisualBrush(source);
                using (var dc = dv.RenderOpen())
                {
                    vb.TileMode = TileMode.None;
                    vb.Stretch = Stretch.None;
                    dc.DrawRectangle(vb, null, viewPortBounds);
                }
                rtb.Render(dv);
            }

            // Freezing makes the bitmap read-only, so it can be used from other threads.
            if (rtb.CanFreeze)
            {
                rtb.Freeze();
            }

            UpdateManagers.GraphicsDebug.SetDebugContent(rtb);

            return rtb;
        }

        private static int _imageFileNum = 0;
        private const int MAX_IMAGE_FILES = 1000;
        private void WriteBitmap(ImageData img)
        {
            var path = "C:\\images";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Once the folder holds MAX_IMAGE_FILES or more files, every file in it is deleted
            // before writing. Files that cannot be deleted are skipped.
            var filesInFolder = Directory.GetFiles(path) ?? new string[0];
            if (filesInFolder.Length >= MAX_IMAGE_FILES)
            {
                foreach (var file in filesInFolder)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        //Nothing we can really do if someone has the file open
                    }

                }
            }

            // The stride assumes 32 bits per pixel, matching the Pbgra32 format passed to Create.
            int stride = (img.Width * 32 + 7) / 8;
            var palette = new BitmapPalette(new List<Color> { Colors.Red, Colors.Blue, Colors.Green });
            var image = BitmapSource.Create(img.Width, img.Height, 96, 96, PixelFormats.Pbgra32, palette, img.Pixels, stride);

            // Files are numbered by the static counter, which all instances share. It is
            // incremented only after the file has been saved.
            var filePath = $"{path}\\gcs_{_imageFileNum}";
            using (var strm = new FileStream($"{filePath}.tif", FileMode.Create))
            {
                var encoder = new TiffBitmapEncoder { Frames = { BitmapFrame.Create(image) } };
                encoder.Save(strm);
            }

            _imageFileNum++;
        }
    }
}
