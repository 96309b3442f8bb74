using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// A saved filter of the source list.
    /// </summary>
    public class SavedFilterModel : SeObservableObject
    {
    }
}
