using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.Maps.Icons
{
    /// <summary>
    /// Icons are rendered from the MapIcons.xaml resource dictionary into PNG bytes, one buffer per
    /// resource key.
    /// </summary>
    public class IconUtil
    {
        /// <summary>
        /// Renders the drawing images of the included xaml Resources to PNG buffers. This method will not work properly 
        /// in unit tests because of the way Visual Studio loads unit tests without a window context.
        /// </summary>
        /// <param name="forTest">Pass true to skip the image rendering for testing</param>
        /// <returns>The PNG buffers by resource key</returns>
        public static Dictionary<string, byte[]> GetIncludedIconResources(bool forTest = false)
        {
            Dictionary<string, byte[]> iconSheetBuffer = new Dictionary<string, byte[]>();

            var markerResourceDictionary = new ResourceDictionary
            {
                Source = new System.Uri("pack://application:,,,/Dranetia.Phoenix.Maps;component/Resources/MapIcons.xaml",
                    System.UriKind.Absolute)
            };

            // Iterate the resource dictionaries keys looking for drawing images
            foreach (string key in  markerResourceDictionary.Keys)
            {
                // Only DrawingImage entries are rendered; other resources in the dictionary are
                // skipped.
                var imageSource = markerResourceDictionary[key] as DrawingImage;
                if (imageSource != null)
                {
                    // In test mode each key maps to an empty buffer, so callers still see the full
                    // set of keys.
                    byte[] buffer = forTest ? new byte[] {} : GetImageBuffer(imageSource);
                    iconSheetBuffer.Add(key, buffer);
                }
            }

            return iconSheetBuffer;
        }

        /// <summary>
        /// Creates an icon buffer from an imageSource
        /// Note that the Width and Height of the bitmap are the same as the source image.
        /// </summary>
        /// <param name="imageSource">The source image</param>
        /// <returns>A byte array of the image</returns>
        private static byte[] GetImageBuffer(ImageSource imageSource)
        {
            var image = new Image {Source = imageSource};

            // Arrange is needed so the Image has a layout size; without it the render target would
            // receive an empty visual.
            image.Arrange(new Rect(0, 0, imageSource.Width, imageSource.Height));

            // The cast to int truncates fractional sizes. For example, a 31.7 by 31.7 image gives
            // a 31 by 31 bitmap, drawn at 96 DPI so pixels match device-independent units.
            var target = new RenderTargetBitmap( (int) imageSource.Width, (int) imageSource.Height, 96.0, 96.0, PixelFormats.Pbgra32 );

            target.Render(image);
            var imageEncoder = new PngBitmapEncoder();
            imageEncoder.Frames.Add(BitmapFrame.Create(target));

            using (var memStream = new MemoryStream())
            {
                imageEncoder.Save(memStream);
                return memStream.ToArray();
            }
        }
    }
}
