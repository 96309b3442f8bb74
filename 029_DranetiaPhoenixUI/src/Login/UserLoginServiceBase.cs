using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The base of the user log-in services.
    /// </summary>
    public abstract class UserLoginServiceBase
    {
    }
}
