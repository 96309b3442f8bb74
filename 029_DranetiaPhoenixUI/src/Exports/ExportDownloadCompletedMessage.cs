using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Sent when an export download completes.
    /// </summary>
    public class ExportDownloadCompletedMessage
    {
    }
}
