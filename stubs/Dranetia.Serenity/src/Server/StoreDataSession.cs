// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an MJPEG data session on a data source's
// stream: JPEG pictures of the source, live (its last image) or from its recordings at a time that moves on at the
// session's speed.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public class StoreDataSession : ISerDataSession
    {
        private readonly StoreDataSource _dataSource;
        private readonly SerNewMjpegDataSession _request;
        private DateTime _movedAt = DateTime.UtcNow;
        private bool _deleted;

        internal StoreDataSession(StoreDataSource dataSource, SerNewMjpegDataSession request)
        {
            _dataSource = dataSource;
            _request = request ?? new SerNewMjpegDataSession();
        }

        /// <summary>Keys the session in the run's state, so that the sessions of other processes on the stream are kept apart.</summary>
        internal string Id { get; } = Guid.NewGuid().ToString();

        internal bool IsDeleted => _deleted;

        /// <summary>Live while no time is set.</summary>
        public bool IsLive => Time == null;

        public double Speed { get; set; } = 1;

        /// <summary>The playback time (UTC); null: live.</summary>
        public DateTime? Time { get; set; }

        public Task<bool> DeleteAsync()
        {
            _dataSource.Store.Change(() => _deleted = true);
            return Task.FromResult(true);
        }

        public Task GoLiveAsync()
        {
            _dataSource.Store.Change(() => Time = null);
            return Task.CompletedTask;
        }

        /// <summary>Playback moves on from the time set by the time passed since, times the speed.</summary>
        public Task Refresh()
        {
            var now = DateTime.UtcNow;
            if (Time != null)
            {
                Time = Time.Value.ToUniversalTime().AddTicks((long)((now - _movedAt).Ticks * Speed));
            }

            _movedAt = now;
            return Task.CompletedTask;
        }

        /// <summary>Takes the time and speed set (kept across the read of what another process wrote); a deleted session is gone.</summary>
        public Task<SerenityResponse> SaveAsync()
        {
            _dataSource.Store.Change(() => _movedAt = DateTime.UtcNow, this);
            return Task.FromResult(new SerenityResponse(!_deleted, _deleted ? "The data session was deleted." : null, null));
        }

        /// <summary>The picture at the session's time as a JPEG image; null when the source has none there.</summary>
        public Task<BitmapImage> GetJpegFrame()
        {
            var jpeg = JpegFrame();
            if (jpeg == null)
            {
                return Task.FromResult<BitmapImage>(null);
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(jpeg);
            image.EndInit();
            return Task.FromResult(image);
        }

        /// <summary>
        /// The source's picture, encoded as JPEG at the session's quality and width: live, its last image (else what it
        /// records now); in playback, the image of the recording at that time.
        /// </summary>
        public byte[] JpegFrame()
        {
            if (_deleted)
            {
                return null;
            }

            var time = Time?.ToUniversalTime() ?? DateTime.UtcNow;
            var picture = (Time == null ? _dataSource.SnapshotImage : null)
                          ?? _dataSource.GetClipsAsync(ClipType.Recorded, time, time).Result.Cast<StoreClip>().LastOrDefault(c => c.Frame != null)?.Frame;
            if (picture == null)
            {
                return null;
            }

            using (var source = new Bitmap(new MemoryStream(picture)))
            using (var scaled = _request.XResolution > 0
                       ? new Bitmap(source, _request.XResolution, Math.Max(1, source.Height * _request.XResolution / source.Width))
                       : new Bitmap(source))
            using (var jpeg = new MemoryStream())
            {
                var encoder = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)(_request.Quality > 0 && _request.Quality <= 100 ? _request.Quality : 75));
                    scaled.Save(jpeg, encoder, parameters);
                }

                return jpeg.ToArray();
            }
        }
    }
}
