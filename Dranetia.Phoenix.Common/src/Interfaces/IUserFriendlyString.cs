using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// Has a text to show to the user.
    /// </summary>
    public interface IUserFriendlyString
    {
    }
}
