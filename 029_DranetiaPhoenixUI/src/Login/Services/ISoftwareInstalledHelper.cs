using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Login.Services
{
    /// <summary>
    /// Tells whether a program is installed.
    /// </summary>
    public interface ISoftwareInstalledHelper
    {
    }
}
