using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The diagnostics of a tab.
    /// </summary>
    public class DiagnosticsViewModel : ViewModelBase
    {
    }
}
