using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The playback bar of an investigation tab.
    /// </summary>
    public class InvestigationPlaybackBarViewModel : SyncPlaybackBarViewModelBase
    {
        protected override Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType PlaybackManagerType => Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType.INVESTIGATION;
    }
}
