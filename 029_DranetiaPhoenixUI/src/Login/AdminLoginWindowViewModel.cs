using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The view model of the local administrator's log-in dialog.
    /// </summary>
    public class AdminLoginWindowViewModel : ViewModelBase
    {
    }
}
