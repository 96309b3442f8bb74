using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The view model of the window that adds a PTZ preset.
    /// </summary>
    public class AddPresetWindowViewModel : ViewModelBase
    {
    }
}
