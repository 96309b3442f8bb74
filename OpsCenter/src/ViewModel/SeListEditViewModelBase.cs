/*
 * Keeps a list of cloneable entities editable with begin, cancel and commit steps.
 * OriginalEntityCollection holds the committed items. BeginEdit clones them into
 * CopyEntityCollection and points EntityCollection at the copy, so edits made through bindings
 * touch only the clones. CancelEdit points EntityCollection back at the originals, drops the copy
 * and clears the deleted items. EndEdit clones the copy into a new original collection.
 * OriginalEntityCollection must be set before BeginEdit or IsDirty is used, because neither one
 * creates it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Dranetia.Phoenix.UI.Core;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public abstract class SeListEditViewModelBase<TEntity> : SeViewModelBase, IEditableObject where TEntity : ICloneable
    {
        #region Fields
        /// <summary>
        /// Working collection that views bind to; it is created empty on first read if nothing was
        /// assigned.
        /// </summary>
        ObservableCollection<TEntity> _entityCollection;
        ObservableCollection<TEntity> _copyEntityCollection;
        /// <summary>
        /// Not created lazily, so it stays null until a subclass assigns it; BeginEdit and IsDirty
        /// dereference it.
        /// </summary>
        ObservableCollection<TEntity> _originalEntityCollection;
        /// <summary>
        /// Created lazily; only CancelEdit clears it, and EndEdit leaves its contents in place.
        /// </summary>
        ObservableCollection<TEntity> _deletedEntityCollection;
        #endregion

        #region Properties

        public virtual ObservableCollection<TEntity> EntityCollection
        {
            get
            {
                if (_entityCollection == null)
                    _entityCollection = new ObservableCollection<TEntity>();
                return _entityCollection;
            }
            // Setting swaps which collection the views see; BeginEdit, CancelEdit and EndEdit all
            // switch it through this setter.
            set { SetField(ref _entityCollection, value); }
        }       

        public ObservableCollection<TEntity> CopyEntityCollection
        {
            get { return _copyEntityCollection; }
            set { SetField(ref _copyEntityCollection, value); }
        }
        public ObservableCollection<TEntity> OriginalEntityCollection
        {
            get { return _originalEntityCollection; }
            set { SetField(ref _originalEntityCollection, value); }
        }
        public ObservableCollection<TEntity> DeletedEntityCollection
        {
            get
            {
                if (_deletedEntityCollection == null)
                    _deletedEntityCollection = new ObservableCollection<TEntity>();
                return _deletedEntityCollection;
            }
            set { SetField(ref _deletedEntityCollection, value); }
        }

        public bool IsDirty
        {
            get
            {               
                // A size difference alone means dirty: with 3 originals and 4 working items this
                // returns true without comparing any properties.
                if (EntityCollection.Count != OriginalEntityCollection.Count)
                    return true;

                
                var count = 0;

                foreach (var entity in OriginalEntityCollection)
                {
                    // Items are matched by index, so a reordering can count as dirty: [A, B]
                    // against [B, A] compares A with B. The listed property names are left out of
                    // the comparison.
                    var retVal = Helper.PublicInstancePropertiesEqual(entity, EntityCollection[count],
                                    new[] { "Windows", "PrimeWindow", "Id", "IsExplicitlySaved", "ModifiedDate" });

                    // This returns true (dirty) when the helper reports the items as not equal.
                    if (!retVal)
                        return true;
                    count++;
                }
                // Reached only when the counts match and every position compares equal, including
                // when both collections are empty.
                return false;              
            }
        }

        public bool IsEditing
        {
            // Editing means a copy exists; BeginEdit sets it and CancelEdit and EndEdit clear it.
            get { return CopyEntityCollection != null; }
        }
        #endregion

        #region IEditableObject
        public void BeginEdit()
        {
            // A second BeginEdit keeps the first copy, so edits already in progress are not
            // replaced by fresh clones.
            if (CopyEntityCollection != null)
                return;
            // Select is deferred; the ObservableCollection constructor below enumerates it once to
            // make the clones.
            var copyOfEntity = OriginalEntityCollection.Select(entity => (TEntity)entity.Clone());
            CopyEntityCollection = new ObservableCollection<TEntity>(copyOfEntity);
            // The working and copy collections are now the same instance, so adds and removes made
            // through EntityCollection land in the copy.
            EntityCollection = CopyEntityCollection;
            // IsEditing and IsDirty are computed values with no setter, so their change has to be
            // announced by hand.
            this.NotifyPropertyChanged("IsEditing");
            this.NotifyPropertyChanged("IsDirty");
        }

        public void CancelEdit()
        {
            if (CopyEntityCollection == null)
                return;
            // The originals were never edited because the copy held clones, so pointing back at
            // them discards every change.
            EntityCollection = OriginalEntityCollection;
            CopyEntityCollection = null;
            DeletedEntityCollection.Clear();
            this.NotifyPropertyChanged("IsEditing");
            this.NotifyPropertyChanged("IsDirty");
        }
        public void EndEdit()
        {
            if (CopyEntityCollection == null) return;

            //Clone all instances to ensure that original collection and savable entity do not 
            //point to the same memory reference.
            var copyOfEntity = CopyEntityCollection.Select(entity => (TEntity) entity.Clone());
            // A new collection instance replaces the originals, so a later BeginEdit clones from
            // the committed state.
            OriginalEntityCollection = new ObservableCollection<TEntity>(copyOfEntity);
           
            // After a commit, the working and original collections are the same instance until the
            // next BeginEdit.
            EntityCollection = OriginalEntityCollection;
            // Clearing the copy makes IsEditing false and lets the next BeginEdit make a new copy.
            CopyEntityCollection = null;
            this.NotifyPropertyChanged("IsEditing");
            this.NotifyPropertyChanged("IsDirty");
        }
        #endregion
    }
}
