using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Login.Services
{
    /// <summary>
    /// Tells whether a program is installed.
    /// </summary>
    public interface ISoftwareInstalledHelper
    {
        /// <summary>Whether a program with this display name is installed.</summary>
        bool IsInstalled(string displayName);
    }
}
