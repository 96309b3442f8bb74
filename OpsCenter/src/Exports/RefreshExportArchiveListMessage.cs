using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Asks to refresh the export archive list.
    /// </summary>
    public class RefreshExportArchiveListMessage
    {
    }
}
