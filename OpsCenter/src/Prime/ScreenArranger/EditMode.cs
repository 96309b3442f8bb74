using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Whether a screen arrangement is added or edited.
    /// </summary>
    public enum EditMode
    {
        AddNew,
        Edit,
    }
}
