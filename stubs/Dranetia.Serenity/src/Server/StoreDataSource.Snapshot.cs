// Stand-in for the video server behind the client SDK (Dranetia.Serenity): what a data source shows beside its video,
// its last snapshot and the users watching it, as the run or the test puts them there.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    public partial class StoreDataSource
    {
        /// <summary>The encoded image (PNG or JPEG) of the camera's last frame; null while it has given none.</summary>
        public byte[] SnapshotImage { get; set; }

        /// <summary>The users watching this data source, as the server names them ("name@domain").</summary>
        public IList<string> Viewers { get; } = new List<string>();

        public bool CanSnapShot() => SnapshotImage != null;

        /// <summary>The last snapshot scaled to the given width; null when the camera has given none.</summary>
        public Task<BitmapImage> SnapShot(int width)
        {
            if (SnapshotImage == null)
            {
                return Task.FromResult<BitmapImage>(null);
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.DecodePixelWidth = width;
            image.StreamSource = new MemoryStream(SnapshotImage);
            image.EndInit();
            return Task.FromResult(image);
        }
    }
}
