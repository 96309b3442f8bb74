using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What to load into a video cell.
    /// </summary>
    public class LoadVideoParameter
    {
    }
}
