using System;
using Dranetia.Phoenix.UI.Playback.Managers;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// Synchronizes playback across tabs. The sync playback manager creates it with itself and disposes it with
    /// itself; nothing else of it is called, so it holds no more than that manager.
    /// </summary>
    public class MultiTabSyncHelper : IDisposable
    {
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
