using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The base of the playback scrubber views.
    /// </summary>
    public class PlaybackScrubberBase : UserControl
    {
    }
}
