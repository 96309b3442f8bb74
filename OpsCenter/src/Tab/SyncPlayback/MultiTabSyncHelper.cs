using System;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Playback.Managers;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// Synchronizes playback across tabs. The sync playback manager creates it with itself and disposes it with
    /// itself; the workspace manager clears the play parameter the tabs last shared when it loads a workspace.
    /// Nothing else of it is called.
    /// </summary>
    public class MultiTabSyncHelper : IDisposable
    {
        /// <summary>The play parameter the synchronized tabs last shared.</summary>
        public static PlayParameter LAST_PLAYPARAMETER;

        public MultiTabSyncHelper(ISyncPlaybackManager syncPlaybackManager)
        {
            SyncPlaybackManager = syncPlaybackManager;
        }

        public ISyncPlaybackManager SyncPlaybackManager { get; private set; }

        public void Dispose()
        {
            SyncPlaybackManager = null;
        }
    }
}
