using System;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// The view model of the window that exports the system (site) list.
    /// </summary>
    public class ExportSystemListWindowViewModel : SeViewModelBase
    {
    }
}
