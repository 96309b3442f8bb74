using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the window that edits the tags of a source.
    /// </summary>
    public class TagsWindowViewModel : ViewModelBase
    {
    }
}
