using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// A clip found by a pixel search.
    /// </summary>
    public class PixelSearchClip
    {
    }
}
