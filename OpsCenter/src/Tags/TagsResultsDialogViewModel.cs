using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the dialog that lists the results of a tag operation.
    /// </summary>
    public class TagsResultsDialogViewModel : CommonViewModelBase
    {
        /// <summary>Whether the user chose to go on with the tag operation; read once the dialog closes.</summary>
        public bool Proceed { get; set; }
    }
}
