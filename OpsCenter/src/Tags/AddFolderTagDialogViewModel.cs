using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the dialog that adds a folder tag: the user names it, and it is added under the given
    /// parent folder (or at the top when there is none).
    /// </summary>
    public class AddFolderTagDialogViewModel : ViewModelBase
    {
        private string _name;

        public AddFolderTagDialogViewModel(ISerUser user, string parentId)
        {
            AddCommand = new RelayCommand<ICloseable>(async window =>
            {
                try
                {
                    await user.AddNewFolderTag(Name, parentId);
                    TagAdded = true;
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }

                window?.Close();
            }, window => !string.IsNullOrWhiteSpace(Name), keepTargetAlive: true);
        }

        /// <summary>Whether a folder tag was added; read once the dialog closes.</summary>
        public bool TagAdded { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (Set(ref _name, value))
                {
                    AddCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand<ICloseable> AddCommand { get; }
    }
}
