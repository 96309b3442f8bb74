/*
 * Wraps any object as an entry in a tag selector and exposes flags its template can bind to. The
 * constructor copies the parent selector's context-menu setting. When the wrapped object
 * implements IManageTagModel, it also derives the folder and removal flags. Deleting goes back to
 * the parent's delete command, so the item holds no delete logic of its own.
 */
using Common.Command;
using Dranetia.Phoenix.Common.ViewModel;

namespace VxMap.UI.Controls.TagSelector
{
    public class TagSelectorItem : SeObservableObject
    {
        private object _wrappedObject;
        private TagSelector _parentTagSelector;
        /// <summary>
        /// Stays true for wrapped objects that don't implement IManageTagModel.
        /// </summary>
        private bool _canRemove = true;
        private bool _isFolderTag;
        private bool _showContextMenu;

        public TagSelectorItem(object wrappedObject, TagSelector tagSelector)
        {
            WrappedObject = wrappedObject;
            _parentTagSelector = tagSelector;
            if (_parentTagSelector != null)
            {
                // Copied only once, so the item does not follow later changes on the parent.
                ShowContextMenu = _parentTagSelector.ShowItemContextMenu;
            }

            DeleteTagCommand = new SimpleCommand<TagSelectorItem>(ExecuteDeleteTagCommand, CanExecuteDeleteTagCommand);

            // Only IManageTagModel is checked, so an object that implements just ITagModel keeps
            // IsFolderTag false.
            if (WrappedObject is IManageTagModel tag)
            {
                IsFolderTag = !tag.IsNotFolderTag;
                // Folder tags are never removable: CanUnlink true with IsNotFolderTag false gives
                // IsFolderTag true and CanRemove false.
                CanRemove = tag.CanUnlink && !IsFolderTag;
            }
        }

        public object WrappedObject
        {
            get => _wrappedObject;
            set
            {
                _wrappedObject = value;
                NotifyPropertyChanged(nameof(WrappedObject));
            }
        }

        public bool ShowContextMenu
        {
            get => _showContextMenu;
            set
            {
                if (_showContextMenu != value)
                {
                    _showContextMenu = value;
                    NotifyPropertyChanged(nameof(ShowContextMenu));
                }
            }
        }

        public bool CanRemove
        {
            get => _canRemove;
            set => Set(ref _canRemove, value, nameof(CanRemove));
        }

        public bool IsFolderTag
        {
            get => _isFolderTag;
            set => Set(ref _isFolderTag, value, nameof(IsFolderTag));
        }

        public SimpleCommand<TagSelectorItem> DeleteTagCommand { get; private set; }

        private bool CanExecuteDeleteTagCommand(TagSelectorItem tagSelectorItem)
        {
            // Enabled only while a parent exists and it has a delete command to forward to.
            return _parentTagSelector != null && _parentTagSelector.DeleteTagCommand != null;
        }

        private void ExecuteDeleteTagCommand(TagSelectorItem tagSelectorItem)
        {
            // Forwards the command parameter, which need not be this item, unchanged to the
            // parent's command.
            _parentTagSelector.DeleteTagCommand?.Execute(tagSelectorItem);
        }

        public override string ToString()
        {
            if (WrappedObject != null)
            {
                return WrappedObject.ToString();
            }

            return base.ToString();
        }
    }
}
