using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The view model of the playback scrubber.
    /// </summary>
    public class PlaybackScrubberV2ViewModel : ViewModelBase
    {
    }
}
