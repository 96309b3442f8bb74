using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The server data of an export clip.
    /// </summary>
    public class ExportClipSerDataModel
    {
    }
}
