using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// One cell of a monitor (a video wall output).
    /// </summary>
    public class MonitorCellModel : SeObservableObject
    {
    }
}
