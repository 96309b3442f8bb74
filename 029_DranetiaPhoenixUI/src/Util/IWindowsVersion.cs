using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The version of Windows this runs on.
    /// </summary>
    public interface IWindowsVersion
    {
    }
}
