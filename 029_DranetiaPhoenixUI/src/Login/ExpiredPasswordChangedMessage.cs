using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Sent when an expired password was changed.
    /// </summary>
    public class ExpiredPasswordChangedMessage
    {
    }
}
