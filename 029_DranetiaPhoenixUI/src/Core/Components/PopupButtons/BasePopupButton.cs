using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
    /// <summary>
    /// A toggle button that opens a popup (base of the image and simple popup buttons).
    /// </summary>
    public class BasePopupButton : ToggleButton
    {
    }
}
