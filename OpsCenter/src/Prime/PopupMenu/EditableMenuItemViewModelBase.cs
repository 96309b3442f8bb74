/*
 * A base view model for a popup menu that edits a list of cloneable entities, with derived classes
 * supplying loading, creating, validating and saving. The list loads when a workspace-loaded
 * notification arrives, and a cloned copy is kept as OriginalEntityCollection. Two editing paths
 * exist: whole-list editing through Mode with BeginEdit, EndEdit and CancelEdit, and single-item
 * editing that keeps a clone of one item so it can be restored on cancel. Bound commands drive
 * every operation, and Cleanup must be called to drop the messenger registration made in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    /// <summary>
    /// TEntity must be ICloneable because both the original-collection snapshot and the
    /// individual-edit backup are built with Clone.
    /// </summary>
    public abstract class EditableMenuItemViewModelBase<TEntity> : SeListEditViewModelBase<TEntity>
        where TEntity : ICloneable
    {
        #region Fields

        /// <summary>
        /// State for individual editing: the item being edited, a clone of it taken before editing,
        /// and a flag that is set when that item was newly inserted at index 0.
        /// </summary>
        private TEntity _selectedEntity;
        private bool _isDropTarget;
        private MenuItemMode _mode;
        private TEntity _individualEditedItemClone;
        public TEntity IndividualEditedItem;
        private bool _newEntityItemAdded;

        #endregion


        protected abstract IList<TEntity> GetEntityCollection();

        protected abstract void OnEntityCollectionLoaded();

        protected abstract TEntity GetNewEntityInstance();

        protected abstract void Save(IList<TEntity> entityList);

        protected abstract void OnEntitySelected();

        protected abstract bool ValidateOnSave();

        protected abstract void SaveWithConfirmation(IList<TEntity> entityList);

        protected EditableMenuItemViewModelBase()
        {
            SaveConfirmationCommand = new RelayCommand(ShowSaveConfirmationDialog);
            NewEntityModeCommand = new RelayCommand(ShowNewEntityMode, CanShowNewEntityMode);
            EditModeCommand = new RelayCommand(ShowEditMode);
            SaveCommand = new RelayCommand(SaveAsync);
            DeleteCommand = new RelayCommand<TEntity>(Delete);
            CancelChangesCommand = new RelayCommand(CancelChanges);
            SelectedItemChangedCommand = new RelayCommand<TEntity>(SelectedEntityChanged);

            IndividualEditCommand = new RelayCommand<TEntity>(ShowIndividualEditMode);
            SaveIndividualChangesCommand = new RelayCommand(SaveIndividualChanges);
            CancelIndividualChangesCommand = new RelayCommand(CancelIndividualChanges);
            IndividualDeleteCommand = new RelayCommand<TEntity>(IndividualDelete);
            AddNewIndividualItemCommand = new RelayCommand(AddNewIndividualItem);

            // Registration lives until Cleanup, which unregisters this same handler.
            Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);
        }

        public override void Cleanup()
        {
            Log.Debug("EditableMenuItemViewModelBase.Cleanup()");
            // Clears any individual-edit state before unregistering, so no stale clone or new-item
            // flag is left after cleanup.
            ClearIndividualItemProperties();

            Messenger.Default.Unregister<NotificationMessage>(this, NotificationMessageReceived);
            base.Cleanup();
        }

        public TEntity SelectedEntity
        {
            get { return _selectedEntity; }
            set
            {
                // Ignores selecting the same reference again, and ignores any selection while in
                // Edit mode, so the selection stays fixed during whole-list editing.
                if (ReferenceEquals(_selectedEntity, value) || Mode == MenuItemMode.Edit)
                    return;

                _selectedEntity = value;
                NotifyPropertyChanged("SelectedEntity");
                OnEntitySelected();

                // By default every accepted selection broadcasts the close-popup notification;
                // derived classes can override ShouldSendCloseMessage to keep the popup open.
                if (ShouldSendCloseMessage())
                {
                    Messenger.Default.Send(new NotificationMessage(Constants.ClosePopupWindowMessage));
                }
            }
        }

        protected virtual bool ShouldSendCloseMessage()
        {
            return true;
        }

        public bool IsDropTarget
        {
            get
            {
                return _isDropTarget;
            }
            set
            {
                Set(ref _isDropTarget, value);
            }
        }

        private void SourceList_DragEnter(DragEventArgs e)
        {
            IsDropTarget = false;
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void SourceList_DragLeave(DragEventArgs e)
        {
            if (IsDropTarget)
            {
                IsDropTarget = false;
                e.Handled = true;
            }
        }

        private void SourceList_Drop(DragEventArgs e)
        {
            if (IsDropTarget)
            {
                IsDropTarget = false;
                e.Handled = true;
                CursorHelper.OverrideCursor(null);
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        public MenuItemMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    // Asking for Display when the collection is null or empty stores EmptyContent
                    // instead. Any other requested mode is stored as given, and a notification is
                    // sent only when the mode actually changes.
                    if ((EntityCollection == null || EntityCollection.Count == 0) && value == MenuItemMode.Display)
                    {
                        _mode = MenuItemMode.EmptyContent;
                    }
                    else
                    {
                        _mode = value;
                    }

                    NotifyPropertyChanged("Mode");
                }
            }
        }

        /// <summary>
        /// When true, the new-entity command adds an individual item instead of entering whole-list
        /// NewEntity mode.
        /// </summary>
        public bool IsIndividualEditActive { get; set; }

        #region RelayCommand properties

        public RelayCommand SaveConfirmationCommand { get; private set; }

        public RelayCommand NewEntityModeCommand { get; private set; }

        public RelayCommand EditModeCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand<TEntity> DeleteCommand { get; private set; }

        public RelayCommand CancelChangesCommand { get; private set; }

        public RelayCommand<TEntity> SelectedItemChangedCommand { get; private set; }

        public RelayCommand<TEntity> IndividualEditCommand { get; private set; }

        public RelayCommand SaveIndividualChangesCommand { get; private set; }

        public RelayCommand CancelIndividualChangesCommand { get; private set; }

        public RelayCommand<TEntity> IndividualDeleteCommand { get; private set; }

        public RelayCommand AddNewIndividualItemCommand { get; private set; }

        #endregion

        protected virtual void DeleteEntity(TEntity entity) { }

        protected virtual void ActivateIndividualEditMode(TEntity entity) { }

        protected virtual bool CanDisplayIndividualEditMode(TEntity entity)
        {
            return true;
        }

        protected virtual void DeleteIndividualEntity(TEntity entity) { }

        protected virtual bool ConfirmIndividualDelete(TEntity entity)
        {
            return true;
        }

        protected virtual void BackupIndividualEditedItem()
        {
        }

        protected virtual void OnIndividualItemSaved()
        {
        }

        /// <summary>
        /// Returns -1 when either the collection or the item is null; otherwise IndexOf, which is
        /// also -1 when the item is not found.
        /// </summary>
        protected virtual int GetItemIndex(TEntity item)
        {
            if (EntityCollection == null || item == null)
            {
                return -1;
            }

            return EntityCollection.IndexOf(item);
        }

        private void SelectedEntityChanged(TEntity obj)
        {
            SelectedEntity = obj;
        }

        /// <summary>
        /// Only WorkspaceManagerLoadedMessage triggers a reload; null messages and other
        /// notifications are ignored.
        /// </summary>
        protected virtual void NotificationMessageReceived(NotificationMessage notificationMessage)
        {
            if (notificationMessage == null)
                return;

            if (notificationMessage.Notification == Constants.WorkspaceManagerLoadedMessage)
                LoadEntityCollection();
        }

        protected void LoadEntityCollection()
        {
            // Derived classes get a chance to back up the individually edited item before the
            // collection is replaced.
            BackupIndividualEditedItem();

            EntityCollection = GetEntityCollection().ToObservableCollection();

            // Each entity is cloned, so the original collection holds separate copies rather than
            // the objects being edited.
            var clonedCollection = EntityCollection.Select(entity => (TEntity)entity.Clone());
            OriginalEntityCollection = new ObservableCollection<TEntity>(clonedCollection);

            // Setting Display here becomes EmptyContent if the loaded list is empty.
            Mode = MenuItemMode.Display;
            OnEntityCollectionLoaded();
        }

        private void ShowSaveConfirmationDialog()
        {
            SaveWithConfirmation(EntityCollection.ToList());
        }

        protected virtual bool CanShowNewEntityMode()
        {
            return true;
        }

        private void ShowNewEntityMode()
        {
            if (IsIndividualEditActive)
            {
                AddNewIndividualItem();
                return;
            }

            // The new instance is inserted at index 0, so it appears first in the list.
            BeginEdit();
            TEntity newInstance = GetNewEntityInstance();
            EntityCollection.Insert(0, newInstance);
            Mode = MenuItemMode.NewEntity;
        }

        private void ShowEditMode()
        {
            BeginEdit();
            Mode = MenuItemMode.Edit;
        }

        private void CancelChanges()
        {
            CancelEdit();
            Mode = MenuItemMode.Display;
        }

        private void Delete(TEntity obj)
        {
            EntityCollection.Remove(obj);
            // Raised by hand because removing an item changes the dirty state that the base class
            // reports.
            NotifyPropertyChanged("IsDirty");

            DeleteEntity(obj);
        }

        private async void SaveAsync()
        {
            // Validation failure leaves the edit open and the mode unchanged.
            if (!ValidateOnSave())
                return;

            EndEdit();

            Save(EntityCollection.ToList());
            Mode = MenuItemMode.Display;
        }

        private void ShowIndividualEditMode(TEntity obj)
        {
            if (!CanDisplayIndividualEditMode(obj))
                return;

            // The live item stays in the collection for editing, while the clone taken here is
            // what CancelIndividualChanges puts back.
            IndividualEditedItem = obj;
            _individualEditedItemClone = (TEntity)obj.Clone();
            ActivateIndividualEditMode(obj);
        }
        private void CancelIndividualChanges()
        {
            // An item added through AddNewIndividualItem is discarded by dropping index 0. Any
            // other item is put back by swapping the clone in at the index that GetItemIndex finds
            // for the edited item.
            if (_newEntityItemAdded)
            {
                EntityCollection.RemoveAt(0);
            }
            else
            {
                int index = GetItemIndex(IndividualEditedItem);
                if (index > -1)
                {
                    EntityCollection[index] = _individualEditedItemClone;
                }
            }

            ClearIndividualItemProperties();
        }

        /// <summary>
        /// The derived hook runs first, then individual-edit state is cleared, and then the whole
        /// list is saved, not just the edited item.
        /// </summary>
        private void SaveIndividualChanges()
        {
            if (!ValidateOnSave())
                return;

            OnIndividualItemSaved();
            ClearIndividualItemProperties();
            Save(EntityCollection.ToList());
        }

        private void IndividualDelete(TEntity obj)
        {
            // When the derived class declines confirmation, nothing is removed and the edit state
            // stays as it was.
            if (!ConfirmIndividualDelete(obj))
                return;

            EntityCollection.Remove(obj);
            DeleteIndividualEntity(obj);
            ClearIndividualItemProperties();
        }

        private void ClearIndividualItemProperties()
        {
            IndividualEditedItem = default(TEntity);
            _individualEditedItemClone = default(TEntity);
            _newEntityItemAdded = false;
        }

        private void AddNewIndividualItem()
        {
            // The default value stands for the not-yet-created item when asking whether individual
            // editing may begin.
            if (!CanDisplayIndividualEditMode(default(TEntity)))
                return;

            TEntity newInstance = GetNewEntityInstance();
            EntityCollection.Insert(0, newInstance);
            ActivateIndividualEditMode(newInstance);
            // The flag is set after insertion, so a cancel removes index 0, which is where this
            // item went.
            _newEntityItemAdded = true;
        }
    }
}
