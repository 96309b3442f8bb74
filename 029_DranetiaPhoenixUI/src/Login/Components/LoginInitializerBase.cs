using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Login.Components
{
    /// <summary>
    /// The base of the log-in initializers.
    /// </summary>
    public abstract class LoginInitializerBase
    {
    }
}
