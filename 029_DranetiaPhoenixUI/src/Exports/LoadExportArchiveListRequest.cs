using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// A request to load the export archive list.
    /// </summary>
    public class LoadExportArchiveListRequest
    {
    }
}
