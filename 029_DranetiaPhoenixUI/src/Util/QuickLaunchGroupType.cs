using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The groups of quick-launch buttons.
    /// </summary>
    public enum QuickLaunchGroupType
    {

    }
}
