/*
 * Single callback that receives a VideoCellChange notification.
 */
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public interface IVideoCellChangeReceiver
    {
        void OnChange(VideoCellChange change);
    }
}
