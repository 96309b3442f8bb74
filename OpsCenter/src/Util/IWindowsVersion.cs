using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The version of Windows the client runs on.
    /// </summary>
    public interface IWindowsVersion
    {
        /// <summary>Windows 8 (6.2) or newer.</summary>
        bool IsOSWindows8Plus { get; }
    }
}
