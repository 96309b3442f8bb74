using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The view model of the window that selects events for an investigation.
    /// </summary>
    public class SelectEventWindowViewModel : ViewModelBase
    {
    }
}
