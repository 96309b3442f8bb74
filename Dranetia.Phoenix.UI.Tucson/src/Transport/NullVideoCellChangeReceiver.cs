/*
 * A receiver that ignores every video cell change it is given.
 */
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    internal class NullVideoCellChangeReceiver : IVideoCellChangeReceiver
    {
        public void OnChange(VideoCellChange change)
        {
        }
    }
}
