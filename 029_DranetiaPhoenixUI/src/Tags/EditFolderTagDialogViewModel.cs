using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the dialog that renames a folder tag.
    /// </summary>
    public class EditFolderTagDialogViewModel : ViewModelBase
    {
        /// <summary>Whether the folder tag was changed; read once the dialog closes.</summary>
        public bool TagUpdated { get; set; }
    }
}
