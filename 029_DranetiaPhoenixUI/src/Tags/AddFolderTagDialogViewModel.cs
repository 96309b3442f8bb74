using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the dialog that adds a folder tag.
    /// </summary>
    public class AddFolderTagDialogViewModel : ViewModelBase
    {
        /// <summary>Whether a folder tag was added; read once the dialog closes.</summary>
        public bool TagAdded { get; set; }
    }
}
