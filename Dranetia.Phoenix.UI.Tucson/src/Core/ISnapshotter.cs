using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Takes a snapshot of a tile's stream as a bitmap, with an optional caption.
    /// </summary>
    public interface ISnapshotter
    {
        Task<BitmapSource> TakeSnapshotAsync(CancellationToken cancelTok, string captionText = "");
    }
}
