using System;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The view model of the local administrator's log-in dialog.
    /// </summary>
    public class AdminLoginWindowViewModel : SeViewModelBase
    {
    }
}
