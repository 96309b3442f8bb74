using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Asks to update the server data of an export clip.
    /// </summary>
    public class UpdateExportClipSerDataMessage
    {
    }
}
