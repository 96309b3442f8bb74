using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The synchronized playback bar of a tab.
    /// </summary>
    public class SyncPlaybackBarViewModel : SyncPlaybackBarViewModelBase
    {
        protected override Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType PlaybackManagerType => Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType.SYNC_PLAYBACK;
    }
}
