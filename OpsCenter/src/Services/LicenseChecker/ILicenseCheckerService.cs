using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Services.LicenseChecker
{
    /// <summary>
    /// Checks the server licences.
    /// </summary>
    public interface ILicenseCheckerService
    {
    }
}
