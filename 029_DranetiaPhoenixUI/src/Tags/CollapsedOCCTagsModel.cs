using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The tags of an item, collapsed to one line.
    /// </summary>
    public class CollapsedOCCTagsModel
    {
    }
}
