using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Shared.Dialogs
{
    /// <summary>
    /// The view model of the change-password window.
    /// </summary>
    public class ChangePasswordWindowViewModel
    {
    }
}
