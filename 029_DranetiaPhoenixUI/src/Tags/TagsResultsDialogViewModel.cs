using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the dialog that lists the results of a tag operation.
    /// </summary>
    public class TagsResultsDialogViewModel : ViewModelBase
    {
    }
}
