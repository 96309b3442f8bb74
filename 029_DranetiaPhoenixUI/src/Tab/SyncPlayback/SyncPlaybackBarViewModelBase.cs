using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The base of the synchronized playback bars.
    /// </summary>
    public abstract class SyncPlaybackBarViewModelBase : ViewModelBase
    {
    }
}
