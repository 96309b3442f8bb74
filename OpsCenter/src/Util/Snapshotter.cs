/*
 * Captures a still image of the current stream through the controller, turns the returned snapshot
 * info into a frozen bitmap, and can draw a caption overlay on it. TakeSnapshotAsync validates the
 * result, GetBitmapSource picks an in-memory image, a local file or an FTP download, and
 * DrawOverlayOnImage composites the data source name and capture time when both the caller and
 * user preferences allow it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NodaTime;
using NodaTime.Text;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Util
{
    public class Snapshotter : ISnapshotter
    {
        private const string SNAPSHOT_USER = "SNAPSHOT_USER_PLACEHOLDER";

        private const string SNAPSHOT_PASSWORD = "SNAPSHOT_PASSWORD_PLACEHOLDER";

        private readonly ITucsonController _tucsonController;

        private readonly ISerDataSource _dataSource;

        private readonly ISerPhxUserPreferences _userPreferences;

        public Snapshotter(ITucsonController tucsonController, ISerDataSource dataSource, ISerPhxUserPreferences userPreferences)
        {
            _tucsonController = tucsonController;
            _dataSource = dataSource;
            _userPreferences = userPreferences;
        }

        /// <summary>
        /// Delegates with overlay disabled, so results from this overload never carry an overlay.
        /// </summary>
        public Task<BitmapSource> TakeSnapshotAsync(CancellationToken cancelTok, string captionText = "") => TakeSnapshotAsync(false, cancelTok);

        public async Task<BitmapSource> TakeSnapshotAsync(bool allowOverlay, CancellationToken cancelTok)
        {
            var snapInfo = await _tucsonController.TakeStreamSnapshot(cancelTok);
            // Checked after the await so a cancellation that arrives while the controller is
            // working still surfaces as a SnapshotFailedException instead of returning an image.
            if (cancelTok.IsCancellationRequested)
            {
                throw new SnapshotFailedException("Snapshot failed. Operation cancelled");
            }
            if (snapInfo == null)
            {
                throw new SnapshotFailedException("Snapshot failed. Returned value was null.");
            }
            else if (string.IsNullOrWhiteSpace(snapInfo.Path) && snapInfo.Snapshot == null)
            {
                throw new SnapshotFailedException("No snapshot path or image returned.");
            }

            var snapshot = GetBitmapSource(snapInfo);

            if (allowOverlay && _userPreferences.ShowOverlayOnSnapshots)
            {
                snapshot = DrawOverlayOnImage(snapshot, snapInfo.Time);
            }

            return snapshot;
        }

        private BitmapSource GetBitmapSource(SnapshotInfo snapInfo)
        {
            // An in-memory image wins, and the path, host and IsLocal flag are then ignored.
            if (snapInfo.Snapshot != null)
            {
                return snapInfo.Snapshot;
            }

            Uri uri = null;
            if (snapInfo.IsLocal)
            {
                // Keeps the text after the last '/', e.g. "a/b/shot.jpg" gives "shot.jpg"; a path
                // without '/' is used whole.
                var localfilename = snapInfo.Path.Split('/').LastOrDefault();
                if (localfilename == null)
                {
                    throw new SnapshotFailedException($"Invalid path for local file: {snapInfo.Path}.");
                }

                // The temp folder copy is preferred; otherwise the file is expected under the
                // VirtualStore folder in local application data, without checking that it exists.
                var tempPath = Path.Combine(Path.GetTempPath(), "Snapshot", localfilename);
                if (File.Exists(tempPath))
                {
                    uri = new Uri(tempPath);
                }
                else
                {
                    uri = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "VirtualStore\\Program Files\\Dranetia\\VideoXpert\\VxOpsCenter\\LocalDecoding\\Snapshot\\", localfilename));
                }
            }
            else
            {
                var filename = snapInfo.Path.Split('/').LastOrDefault();
                // Remote snapshots are read over FTP from the reported host, with the class's user
                // and password constants placed in the URI.
                uri = new Uri($"ftp://{SNAPSHOT_USER}:{SNAPSHOT_PASSWORD}@{snapInfo.Host}/{filename}");
            }

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad decodes the whole image during EndInit, so the file or FTP stream is not kept
            // open afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = uri;
            bitmapImage.EndInit();

            // A frozen bitmap is read-only and can be used from other threads.
            if (bitmapImage.CanFreeze)
            {
                bitmapImage.Freeze();
            }

            return bitmapImage;
        }

        private BitmapSource DrawOverlayOnImage(BitmapSource imageSource, Instant time)
        {
            // The target is sized in pixels, while the drawing rectangle uses device-independent
            // units so it covers the whole image at any DPI.
            var width = imageSource.PixelWidth;
            var height = imageSource.PixelHeight;
            var dpiX = imageSource.DpiX;
            var dpiY = imageSource.DpiY;
            var format = PixelFormats.Pbgra32;

            var renderBitmap = new RenderTargetBitmap(width, height, dpiX, dpiY, format);
            var drawingVisual = new DrawingVisual();

            var snapshotOverlay = new SnapshotOverlay(GetSnapshotText(), time);

            // Example: a 1920x1080 image at 192 DPI gives a 960x540 rectangle, which the 192 DPI
            // target renders back onto all 1920x1080 pixels.
            var rect = new Rect(0, 0, imageSource.Width, imageSource.Height);
            // Arranging gives the overlay a layout size so the VisualBrush can paint it over the
            // full rectangle.
            snapshotOverlay.Arrange(rect);

            var overlayBrush = new VisualBrush(snapshotOverlay);

            using (var context = drawingVisual.RenderOpen())
            {
                context.DrawImage(imageSource, rect);
                context.DrawRectangle(overlayBrush, null, rect);
            }

            renderBitmap.Render(drawingVisual);
            return renderBitmap;
        }

        private string GetSnapshotText()
        {
            var name = _dataSource.Name;
            // Example: name "Lobby" with number 12 gives "Lobby / 12"; without a number only the
            // name is shown.
            if (_dataSource.Number != null)
            {
                name = $"{name} / {_dataSource.Number}";
            }

            return name;
        }
    }
}
