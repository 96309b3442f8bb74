using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Asks to reload the tags.
    /// </summary>
    public class RefreshTagsMessage
    {
    }
}
