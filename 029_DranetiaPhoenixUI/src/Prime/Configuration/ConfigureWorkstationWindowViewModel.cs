using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// The view model of the "configure workstation" window.
    /// </summary>
    public class ConfigureWorkstationWindowViewModel : ViewModelBase
    {
    }
}
