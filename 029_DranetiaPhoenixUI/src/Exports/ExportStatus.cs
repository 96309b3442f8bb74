using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The state of an export.
    /// </summary>
    public enum ExportStatus
    {
        Pending,
        Exporting,
        Completed,
        Failed,
    }
}
