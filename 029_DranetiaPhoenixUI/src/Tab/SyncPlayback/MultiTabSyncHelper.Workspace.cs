using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public partial class MultiTabSyncHelper
    {
        /// <summary>
        /// The play parameter that synchronized tabs last shared; loading a workspace clears it so that the new workspace
        /// does not resume the previous one's playback.
        /// </summary>
        public static IPlayParameter LAST_PLAYPARAMETER;
    }
}
