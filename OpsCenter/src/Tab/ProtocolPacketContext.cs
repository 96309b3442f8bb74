using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// A request sent to the server and the state it waits for.
    /// </summary>
    public class ProtocolPacketContext
    {
    }
}
