// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a recording of a data source that a
// system holds, as its clips list gives it.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// One recorded span (UTC); a recording still running has no end and reaches to now. It holds what the run or
    /// the test gives it: the recorded video file (what an export of it writes) and an image of its video (its snapshots).
    /// </summary>
    public class StoreClip : ISerClip
    {
        private readonly StoreDataSource _dataSource;

        internal StoreClip(StoreDataSource dataSource, DateTime startUtc, DateTime? endUtc, string clipEvent)
        {
            _dataSource = dataSource;
            Start = startUtc.ToUniversalTime();
            End = endUtc?.ToUniversalTime();
            Event = clipEvent;
        }

        public DateTime Start { get; }

        /// <summary>The end of the recording; null while it records.</summary>
        public DateTime? End { get; set; }

        internal DateTime EndOrNow => End ?? DateTime.UtcNow;

        /// <summary>The recorded video file; null while the recording holds none.</summary>
        public byte[] Media { get; set; }

        /// <summary>An encoded image (PNG or JPEG) of the recorded video; null while it holds none.</summary>
        public byte[] Frame { get; set; }

        public string DataEncodingID { get; set; }

        public IList<ISerDataInterface> DataInterfaces => _dataSource.DataInterfaces;

        public string DataStorageID => null;

        public string SourceDataStorageID => null;

        public string StartTime => Start.ToSerenityUTCString();

        public string EndTime => EndOrNow.ToSerenityUTCString();

        /// <summary>What started the recording ("alarm", "analytic", "manual", "motion"); null for a plain one.</summary>
        public string Event { get; }

        public string Framerate => null;

        public string MediaType => "video";

        internal bool Overlaps(DateTime from, DateTime to) => Start <= to && EndOrNow >= from;

        /// <summary>The recording's image scaled to the width, at a time it recorded; null when it holds none.</summary>
        public Task<BitmapSource> GetSnapShotAsync(DateTime thumbnailTime, int bookmarkThumbnailWidth)
        {
            var time = thumbnailTime.ToUniversalTime();
            if (Frame == null || !Overlaps(time, time))
            {
                return Task.FromResult<BitmapSource>(null);
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.DecodePixelWidth = bookmarkThumbnailWidth;
            image.StreamSource = new MemoryStream(Frame);
            image.EndInit();
            return Task.FromResult<BitmapSource>(image);
        }
    }
}
