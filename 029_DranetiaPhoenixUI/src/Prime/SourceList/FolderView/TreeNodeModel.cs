using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// A node of the source tree (system, tag or data source).
    /// </summary>
    public class TreeNodeModel : SeObservableObject
    {
    }
}
