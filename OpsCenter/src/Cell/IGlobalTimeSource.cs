using System;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>A time that cells follow; it tells them when it changes.</summary>
    public interface IGlobalTimeSource
    {
        event EventHandler OnTimeChanged;
    }
}
