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
    /// The view model of the dialog that renames a folder tag; the new name is saved on the tag's system.
    /// </summary>
    public class EditFolderTagDialogViewModel : ViewModelBase
    {
        private string _name;

        public EditFolderTagDialogViewModel(ISerTag tag)
        {
            _name = tag.Name;
            SaveCommand = new RelayCommand<ICloseable>(async window =>
            {
                var oldName = tag.Name;
                try
                {
                    tag.Name = Name;
                    TagUpdated = await tag.SaveAsync();
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }

                if (!TagUpdated)
                {
                    tag.Name = oldName;
                }

                window?.Close();
            }, window => !string.IsNullOrWhiteSpace(Name), keepTargetAlive: true);
        }

        /// <summary>Whether the folder tag was changed; read once the dialog closes.</summary>
        public bool TagUpdated { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (Set(ref _name, value))
                {
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand<ICloseable> SaveCommand { get; }
    }
}
