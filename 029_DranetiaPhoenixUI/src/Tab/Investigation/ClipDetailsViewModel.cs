using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The details of the selected clip of an investigation.
    /// </summary>
    public class ClipDetailsViewModel : ViewModelBase
    {
    }
}
