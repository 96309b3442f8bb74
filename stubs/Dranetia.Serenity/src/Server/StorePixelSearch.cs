// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a pixel search over a data source's
// recordings. A recording has motion in the searched zones when its recorded image differs there from the image of the
// recording before it; a camera without recorded images finds none.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;

    public class StorePixelSearch : ISerPixelSearch
    {
        /// <summary>How much a zone must change, as a mean difference of its colour values (0..255), to count as motion.</summary>
        private const double MotionThreshold = 16;

        /// <summary>The width and height of a zone in the images compared.</summary>
        private const int ZonePixels = 8;

        private const int PageSize = 100;

        private readonly ISerDataSource _dataSource;
        private readonly int _rows;
        private readonly int _columns;
        private readonly DateTime _startTime;
        private readonly DateTime _endTime;
        private readonly List<Int32Rect> _zones;
        private List<ISerClip> _found;
        private int _taken;
        private bool _deleted;

        internal StorePixelSearch(ISerDataSource dataSource, int rows, int columns, DateTime startTime, DateTime endTime, IEnumerable<Int32Rect> zones)
        {
            _dataSource = dataSource;
            _rows = Math.Max(1, rows);
            _columns = Math.Max(1, columns);
            _startTime = startTime;
            _endTime = endTime;
            _zones = zones.ToList();
        }

        public async Task<IList<ISerClip>> GetNextPageAsync()
        {
            if (_found == null)
            {
                _found = await Search();
            }

            var page = _deleted ? new List<ISerClip>() : _found.Skip(_taken).Take(PageSize).ToList();
            _taken += page.Count;
            return page;
        }

        public Task DeleteAsync()
        {
            _deleted = true;
            return Task.CompletedTask;
        }

        /// <summary>The recordings in the time range, oldest first, whose image changed in a zone since the one before.</summary>
        private async Task<List<ISerClip>> Search()
        {
            var found = new List<ISerClip>();
            byte[] previous = null;
            foreach (var clip in await _dataSource.GetClipsAsync(ClipType.Recorded, _startTime, _endTime))
            {
                var image = await Pixels(clip);
                if (image == null)
                {
                    continue;
                }

                if (previous != null && _zones.Any(zone => Difference(previous, image, zone) > MotionThreshold))
                {
                    found.Add(clip);
                }

                previous = image;
            }

            return found;
        }

        /// <summary>The recording's image as BGRA pixels, ZonePixels to a zone; null when it holds no image.</summary>
        private async Task<byte[]> Pixels(ISerClip clip)
        {
            // The middle of the recording: its times are written to the millisecond.
            DateTime.TryParse(clip.StartTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var start);
            DateTime.TryParse(clip.EndTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var end);
            var frame = await clip.GetSnapShotAsync(start + TimeSpan.FromTicks((end - start).Ticks / 2), _columns * ZonePixels);
            if (frame == null)
            {
                return null;
            }

            var width = _columns * ZonePixels;
            var height = _rows * ZonePixels;
            var scaled = new TransformedBitmap(new FormatConvertedBitmap(frame, PixelFormats.Bgra32, null, 0),
                new ScaleTransform((double)width / frame.PixelWidth, (double)height / frame.PixelHeight));
            var pixels = new byte[width * height * 4];
            new CroppedBitmap(scaled, new Int32Rect(0, 0, Math.Min(width, scaled.PixelWidth), Math.Min(height, scaled.PixelHeight)))
                .CopyPixels(pixels, width * 4, 0);
            return pixels;
        }

        /// <summary>The mean difference of the colour values of two images in a zone (a rectangle of grid cells).</summary>
        private double Difference(byte[] a, byte[] b, Int32Rect zone)
        {
            var stride = _columns * ZonePixels * 4;
            long sum = 0, count = 0;
            for (var y = zone.Y * ZonePixels; y < Math.Min(_rows, zone.Y + zone.Height) * ZonePixels; y++)
            {
                for (var x = zone.X * ZonePixels * 4; x < Math.Min(_columns, zone.X + zone.Width) * ZonePixels * 4; x++)
                {
                    if (x % 4 != 3)
                    {
                        sum += Math.Abs(a[(y * stride) + x] - b[(y * stride) + x]);
                        count++;
                    }
                }
            }

            return count == 0 ? 0 : (double)sum / count;
        }
    }
}
