using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Which cells play audio on their own.
    /// </summary>
    public enum AutoPlayAudioOptions
    {
        NoneMuted,
        ThisSelectedTile,
        MUTE_ALL_CELLS,
    }
}
