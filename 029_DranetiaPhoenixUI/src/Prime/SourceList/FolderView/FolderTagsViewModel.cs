using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// The folder (tag) tree of the source list.
    /// </summary>
    public class FolderTagsViewModel : ViewModelBase
    {
    }
}
