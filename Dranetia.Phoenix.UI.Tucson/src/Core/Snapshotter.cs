/*
 * Turns a stream snapshot from the Tucson controller into a WPF BitmapSource, optionally with a
 * caption overlay drawn on it. TakeSnapshotAsync awaits the controller and throws
 * SnapshotFailedException on cancellation, on a null result, or when the result has neither an
 * image nor a path. GetBitmapSource then picks the source: an in-memory image as it is, a local
 * file from the temp Snapshot folder or a fixed folder under local application data, or a remote
 * file downloaded over FTP or FTPS into memory. DrawOverlayOnImage composes the image and a
 * SnapshotOverlay into a new bitmap. It runs only when a caption is given and the preferences
 * enable overlays.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Overlays;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Exceptions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class Snapshotter : ISnapshotter
    {
        #region Fields

        private readonly ITucsonController _tucsonController;
        private readonly ISnapshotPreferences _userPreferences;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Abstraction for taking snapshots with VideoX.
        /// </summary>
        public Snapshotter(ITucsonController tucsonController, ISnapshotPreferences userPreferences)
        {
            _tucsonController = tucsonController;
            _userPreferences = userPreferences;
        }

        #endregion Constructors
        #region ISnapshotter Implementation

        /// <summary>
        /// With the default empty caption, no overlay is drawn whatever the preferences say.
        /// </summary>
        public async Task<BitmapSource> TakeSnapshotAsync(System.Threading.CancellationToken cancelTok, string captionText = "")
        {
            var snapInfo = await _tucsonController.TakeStreamSnapshot(cancelTok);

            // Checked after the await, so a result that arrives after cancellation was requested
            // is discarded with an exception.
            if (cancelTok.IsCancellationRequested)
            {
                throw new SnapshotFailedException("Snapshot failed. Operation cancelled");
            }

            if (snapInfo == null)
            {
                throw new SnapshotFailedException("Snapshot failed. Returned value was null.");
            }

            // Fails only when both are missing; either a non-blank path or an in-memory image is
            // enough to continue.
            if (string.IsNullOrWhiteSpace(snapInfo.Path) && snapInfo.Snapshot == null)
            {
                throw new SnapshotFailedException("No snapshot path or image returned.");
            }
            
            var snapshotImage = GetBitmapSource(snapInfo);

            // Needs both a caption and the ShowOverlayOnSnapshots preference; the snapshot's own
            // time is passed to the overlay.
            if (captionText.HasValue() && _userPreferences.ShowOverlayOnSnapshots)
            {
                snapshotImage = DrawOverlayOnImage(snapshotImage, captionText, snapInfo.Time, _userPreferences);
            }
            
            return snapshotImage;
        }

        private BitmapSource GetBitmapSource(SnapshotInfo snapInfo)
        {
            // get handle to image
            if (snapInfo.Snapshot != null)
            {
                // An in-memory image is returned directly and skips the freezing done for loaded
                // images below.
                return snapInfo.Snapshot;
            }

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad makes EndInit read all image data at once, so the source stream or file is no
            // longer needed afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            if (snapInfo.IsLocal)
            {
                // Only the text after the last '/' is kept; for example "dir/sub/snap.jpg" becomes
                // "snap.jpg".
                var fileName = snapInfo.Path.Split('/').LastOrDefault();
                if (fileName == null)
                {
                    throw new SnapshotFailedException($"Invalid path for local file: {snapInfo.Path}.");
                }
                var actualFileName =
                    Path.Combine(Path.GetTempPath(), "Snapshot", fileName);

                // The temp location is tried first. The fallback path under LocalApplicationData
                // is used without checking that the file exists, so a missing file shows up only
                // when EndInit loads it.
                if (File.Exists(actualFileName))
                {
                    bitmapImage.UriSource = new Uri(actualFileName);
                }
                else
                {
                    var path = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        @"VirtualStore\Program Files\Dranetia\VideoXpert\VxOpsCenter\LocalDecoding\Snapshot\",
                        fileName);
                    bitmapImage.UriSource = new Uri(path);
                }
            }
            else
            {
                var newFile = snapInfo.Path.Split('/').LastOrDefault();
                var requestFtp =
                    WebRequest.Create(new Uri($"ftp://{snapInfo.Host}/{newFile}"))
                        as FtpWebRequest;

                // UsesFtps switches on TLS. RETR downloads the file, binary mode keeps the image
                // bytes unchanged, and passive mode has the client open the data connection.
                requestFtp.EnableSsl = snapInfo.UsesFtps;
                requestFtp.Method = "RETR";
                requestFtp.Credentials = new NetworkCredential(snapInfo.SnapshotUser, snapInfo.SnapshotPassword);
                requestFtp.UseBinary = true;
                requestFtp.UsePassive = true;
                requestFtp.KeepAlive = true;

                var reader = new BinaryReader(requestFtp.GetResponse().GetResponseStream());
                var memoryStream = new MemoryStream();
                var buffer = new byte[256];
                // Copies in 256-byte chunks until Read returns 0 at end of stream; for example a
                // 600-byte file is read as 256, 256, 88, then 0.
                var nread = reader.Read(buffer, 0, buffer.Length);
                while (nread > 0)
                {
                    memoryStream.Write(buffer, 0, nread);
                    nread = reader.Read(buffer, 0, buffer.Length);
                }

                reader.Dispose();
                // Rewound so the decoder reads the downloaded bytes from the start.
                memoryStream.Seek(0, SeekOrigin.Begin);
                bitmapImage.StreamSource = memoryStream;
            }

            bitmapImage.EndInit();
            // EndInit has already decoded the pixels under OnLoad, so disposing the memory stream
            // leaves the image intact. For URI sources StreamSource is null and nothing is
            // disposed.
            bitmapImage.StreamSource?.Dispose();
            if (bitmapImage.CanFreeze)
            {
                // Freezing makes the bitmap immutable, so it can be used from threads other than
                // the one that created it.
                bitmapImage.Freeze();
            }

            return bitmapImage;
        }
        #endregion ISnapshotter Implementation

        #region Private/Helpers

        /// <summary>
        /// Static, so it can be called without a Snapshotter. A null preferences argument falls
        /// back to DefaultSnapshotPreferences.
        /// </summary>
        public static BitmapSource DrawOverlayOnImage(BitmapSource imageSource, string captionText,
            Instant time, ISnapshotPreferences snapshotPreferences = null)
        {
            // The target is sized in pixels, while the drawing rectangle uses device-independent
            // units so it covers the whole image at any DPI.
            var imageWidth = imageSource.PixelWidth;
            var imageHeight = imageSource.PixelHeight;
            var dpiX = imageSource.DpiX;
            var dpiY = imageSource.DpiY;

            // RenderTargetBitmap only accepts premultiplied BGRA32, whatever the source format is.
            var pixelFormat = PixelFormats.Pbgra32;

            var CombinedImage = new RenderTargetBitmap(imageWidth, imageHeight, dpiX, dpiY, pixelFormat);
            var drawingVisual = new DrawingVisual();
            var rect = new System.Windows.Rect(0, 0, imageSource.Width, imageSource.Height);
            
            snapshotPreferences = snapshotPreferences ?? new DefaultSnapshotPreferences();

            var snapshotOverlay = new SnapshotOverlay(captionText, time, rect, snapshotPreferences);

            // The overlay is laid out to the full image rectangle so the VisualBrush draws it at
            // image size.
            snapshotOverlay.Arrange(rect);

            var drawingBrush = new VisualBrush(snapshotOverlay);

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // The image is drawn first and the overlay-filled rectangle on top of it, so the
                // caption covers the picture.
                drawingContext.DrawImage(imageSource, rect);
                drawingContext.DrawRectangle(drawingBrush, null, rect);
            }

            CombinedImage.Render(drawingVisual);

            // The rendered bitmap is returned without being frozen.
            return CombinedImage;
        }

        #endregion Private/Helpers
    }

    /// <summary>
    /// Fallback preferences used by DrawOverlayOnImage when none are given: background opacity 50,
    /// top-centre position, and default values for everything else.
    /// </summary>
    internal class DefaultSnapshotPreferences : ISnapshotPreferences
    {
        #region ISnapshotPreferences Implementation

        public bool ShowOverlayOnSnapshots { get; set; }
        public SnapshotFileFormat SnapshotFileFormat { get; set; }
        public OverlayTextSizeOptions TextSizeType { get; set; }
        public double TextBackgroundOpacity { get; set; } = 50;
        public decimal TextSizePercentage { get; set; }
        public OverlayColorOptions TextColorType { get; set; }
        
        public SnapshotOverlayPosition OverlayPosition { get; set; } = SnapshotOverlayPosition.TopCenter;
        #endregion ISnapshotPreferences Implementation
    }
}
