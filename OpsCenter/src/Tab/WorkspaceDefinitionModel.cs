/*
 * Bindable wrapper around an ISerWorkspace. Most properties read and write through to the wrapped
 * object and raise change notifications for both themselves and SerWorkspace. Editing Name or
 * KeyboardShortcut sets IsDirty, and IsDirty also refreshes Label, which appends an asterisk.
 * SaveAsGlobalWorkspace works out global versus user ownership from Owner and the data object, and
 * its getter also updates IsUserIconVisible. The save permission is read once when the object is
 * built, and the keyboard shortcut manager and shortcut list are resolved lazily from the
 * ViewModelLocator container.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    public class WorkspaceDefinitionModel : SeObservableObject, ICloneable
    {
        #region Fields

        private ISerWorkspace _serWorkspace;

        #endregion

        #region Constructors

        /// <summary>
        /// Resolves the workspace manager from the container. Clone uses this constructor.
        /// </summary>
        public WorkspaceDefinitionModel(ISerWorkspace serWorkspace, ISerUser serUser, ISerSystem serSystem)
        {
            SerWorkspace  = serWorkspace;
            SerUser       = serUser;
            SerSystem     = serSystem;
            _workspaceManager = ViewModelLocator.Container.Resolve<IWorkspaceManager>();
            // Must come after SerWorkspace is assigned, because the permission check reads
            // SerWorkspace.SerDataObject.
            GetSaveWorkspacePermission();
        }

        /// <summary>
        /// Takes the workspace manager directly instead of resolving it from the container.
        /// </summary>
        public WorkspaceDefinitionModel(ISerWorkspace serWorkspace, ISerUser serUser, ISerSystem serSystem,
            IWorkspaceManager workspaceManager)
        {
            SerWorkspace      = serWorkspace;
            SerUser           = serUser;
            SerSystem         = serSystem;
            _workspaceManager = workspaceManager;
            GetSaveWorkspacePermission();
        }

        public IKeyboardShortcutManager KeyboardShortcutManager
        {
            get
            {
                // Resolved from the container on first access and cached afterwards.
                if (_keyboardShortcutManager == null)
                {
                    _keyboardShortcutManager = ViewModelLocator.Container.Resolve<IKeyboardShortcutManager>();
                }

                return _keyboardShortcutManager;
            }
        }

        #endregion

        #region Properties

        public ISerWorkspace SerWorkspace
        {
            get
            {
                return _serWorkspace;
            }

            set
            {
                // Compares by reference, so assigning an equal but distinct workspace object still
                // replaces it and raises the notification.
                if (!ReferenceEquals(_serWorkspace, value))
                {
                    _serWorkspace = value;
                    RaisePropertyChanged(() => SerWorkspace);
                }
            }
        }

        public Guid SavedFromId
        {
            get
            {
                return _serWorkspace.SavedFromId;
            }

            set
            {
                // Writes go straight to the wrapped workspace. SerWorkspace is also announced so
                // bindings on the whole object refresh.
                if (_serWorkspace.SavedFromId != value)
                {
                    _serWorkspace.SavedFromId = value;
                    RaisePropertyChanged(() => SavedFromId);
                    RaisePropertyChanged(() => SerWorkspace);
                }
            }
        }

        public bool LastLoaded
        {
            get
            {
                return _serWorkspace.LastLoaded;
            }

            set
            {
                if (_serWorkspace.LastLoaded != value)
                {
                    _serWorkspace.LastLoaded = value;
                    RaisePropertyChanged(() => LastLoaded);
                    RaisePropertyChanged(() => SerWorkspace);
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                return _serWorkspace.IsDirty;
            }

            set
            {
                if (_serWorkspace.IsDirty != value)
                {
                    _serWorkspace.IsDirty = value;
                    RaisePropertyChanged(() => IsDirty);
                    // Label derives from IsDirty, so it is announced whenever the dirty flag
                    // flips.
                    RaisePropertyChanged(() => Label);
                    RaisePropertyChanged(() => SerWorkspace);
                }
            }
        }

        public Guid Id
        {
            get
            {
                return _serWorkspace.Id;
            }
        }

        public string Name
        {
            get
            {
                return _serWorkspace.Name;
            }

            set
            {
                // The comparison uses the untrimmed value, but leading whitespace is removed
                // before storing. Any real change also marks the workspace dirty.
                if (_serWorkspace.Name != value)
                {
                    _serWorkspace.Name = value.TrimStart();
                    RaisePropertyChanged(() => Name);
                    IsDirty            = true;
                }
            }
        }

        public string Label
        {
            get
            {
                // Example: Name "Ops" gives "Ops" when clean and "Ops*" when dirty.
                string label = string.Empty;
                label = Name;
                if (IsDirty)
                {
                    label += "*";
                }

                return label;
            }
        }

        public string ShortcutHeader
        {
            get
            {
                return PhoenixStrings.ShortcutHeader;
            }
        }

        public bool IsExplicitlySaved
        {
            get
            {
                return _serWorkspace.IsExplicitlySaved;
            }

            set
            {
                if (_serWorkspace.IsExplicitlySaved != value)
                {
                    _serWorkspace.IsExplicitlySaved = value;
                    RaisePropertyChanged(() => IsExplicitlySaved);
                    RaisePropertyChanged(() => SerWorkspace);
                }
            }
        }

        public string KeyboardShortcut
        {
            get
            {
                return _serWorkspace.KeyboardShortcut;
            }

            set
            {
                // A changed shortcut marks the workspace dirty, which also updates Label.
                if (_serWorkspace.KeyboardShortcut != value)
                {
                    _serWorkspace.KeyboardShortcut = value;
                    RaisePropertyChanged(() => KeyboardShortcut);
                    IsDirty                        = true;
                }
            }
        }

        public ISerUser SerUser
        {
            get
            {
                return _serUser;
            }

            set
            {
                // Unlike the workspace-backed properties, this setter raises no change
                // notification.
                if (!ReferenceEquals(_serUser, value))
                {
                    _serUser = value;
                }
            }
        }

        public ISerSystem SerSystem
        {
            get
            {
                return _serSystem;
            }

            set
            {
                if (!ReferenceEquals(_serSystem, value))
                {
                    _serSystem = value;
                }
            }
        }

        public IWorkspaceManager WorkspaceManager
        {
            get
            {
                return _workspaceManager;
            }

            private set
            {
                _workspaceManager = value;
            }
        }

        public bool HasSaveWorkspacePermission
        {
            get
            {
                return _hasSaveWorkspacePermission;
            }

            set
            {
                if (_hasSaveWorkspacePermission != value)
                {
                    _hasSaveWorkspacePermission = value;
                    RaisePropertyChanged(() => HasSaveWorkspacePermission);
                }
            }
        }

        public bool CheckManageViewsPermission
        {
            get
            {
                // False when no system object is set.
                return SerSystem != null && SerSystem.HasManageViewsPermission;
            }
        }

        public bool SaveAsGlobalWorkspace
        {
            // The getter has side effects: it sets IsUserIconVisible and caches the result in
            // _saveAsGlobalWorkspace.
            get
            {
                // No owner but an existing data object means the workspace is global, and no user
                // icon is shown.
                if (_serWorkspace.Owner == null && _serWorkspace.SerDataObject != null)
                {
                    IsUserIconVisible = false;
                    return _saveAsGlobalWorkspace = true;
                }

                if (!string.IsNullOrEmpty(_serWorkspace.Owner))
                {
                    // A user-owned workspace shows the icon only when the owner differs from the
                    // current user. Both names are compared after RemoveLocalDomain.
                    if (_serWorkspace.Owner.RemoveLocalDomain() ==
                        _workspaceManager.CurrentUser.Name.RemoveLocalDomain())
                    {
                        IsUserIconVisible = false;
                    }
                    else
                    {
                        IsUserIconVisible = true;
                    }

                    return _saveAsGlobalWorkspace = false;
                }

                // Reached when Owner is an empty string, or null with no data object. The last
                // cached value is returned.
                return _saveAsGlobalWorkspace;
            }

            set
            {
                // Making the workspace global clears the owner. Otherwise the owner becomes the
                // user's UPN, falling back to the user's Name; if both are empty, Owner is left
                // unchanged.
                if (value)
                {
                    Owner = null;
                }
                else
                {
                    if (!string.IsNullOrEmpty(SerUser.UPN))
                    {
                        Owner = SerUser.UPN;
                    }
                    else if (!string.IsNullOrEmpty(SerUser.Name))
                    {
                        Owner = SerUser.Name;
                    }
                }

                // The flag and both notifications are applied even when the value did not change.
                _saveAsGlobalWorkspace = value;
                RaisePropertyChanged(() => SaveAsGlobalWorkspace);
                RaisePropertyChanged(() => Owner);
            }
        }

        public string Owner
        {
            get
            {
                return _serWorkspace.Owner;
            }

            set
            {
                if (_serWorkspace.Owner != value)
                {
                    _serWorkspace.Owner = value;
                    RaisePropertyChanged(() => Owner);
                }
            }
        }

        public bool IsUserIconVisible
        {
            get
            {
                return _isUserIconVisible;
            }

            set
            {
                if (_isUserIconVisible != value)
                {
                    _isUserIconVisible = value;
                    RaisePropertyChanged(() => IsUserIconVisible);
                }
            }
        }

        public string ViewOwnerName => string.Format(PhoenixStrings.OwnerName, OwnerNameOrFriendlyName());

        public string Tooltip
        {
            get
            {
                // Null-conditional access yields null when there is no workspace or user. That
                // result then falls through to the owner-based text.
                var viewProperties = SerWorkspace?.User?.GetTooltip();

                if (!viewProperties.HasValue())
                {
                    viewProperties = ViewOwnerName;
                }

                return viewProperties;
            }
        }

        public string OwnerNameOrFriendlyName()
        {
            // Prefers the workspace's friendly owner name and falls back to the raw Owner string.
            return SerWorkspace?.OwnerFriendlyName ?? Owner;
        }

        public ObservableCollection<string> Shortcuts
        {
            get
            {
                // Built once from the shortcut manager's list for tabs and workspaces. The setter
                // can replace it later.
                if (_shortcuts == null)
                {
                    _shortcuts = KeyboardShortcutManager.GetKeyboardShortcutsForTabsAndWorkspaces().ToObservableCollection();
                    // Adds this workspace's own shortcut with AddHead when the manager's list
                    // lacks it, so the current value stays selectable.
                    if (!string.IsNullOrEmpty(KeyboardShortcut) && !_shortcuts.Contains(KeyboardShortcut))
                    {
                        _shortcuts.AddHead(KeyboardShortcut);
                    }
                }

                return _shortcuts;
            }

            set
            {
                if (!ReferenceEquals(_shortcuts, value))
                {
                    _shortcuts = value;
                    RaisePropertyChanged(() => Shortcuts);
                }
            }
        }

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }

            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    RaisePropertyChanged(() => IsEditing);
                }
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Name;
        }

        private void GetSaveWorkspacePermission()
        {
            try
            {
                // Without a data object the permission keeps its initial true value. Any exception
                // while reading CanEdit logs the error and denies saving.
                if (SerWorkspace.SerDataObject != null)
                {
                    HasSaveWorkspacePermission       = SerWorkspace.SerDataObject.CanEdit;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                HasSaveWorkspacePermission = false;
            }
        }

        public object Clone()
        {
            // The wrapped workspace is cloned, but the user and system objects are shared. The
            // initializer passes the source's SaveAsGlobalWorkspace through the clone's setter,
            // which clears Owner when the source is global and otherwise sets it from SerUser's
            // UPN or Name.
            var clone = new WorkspaceDefinitionModel((ISerWorkspace)_serWorkspace.Clone(), SerUser, SerSystem)
            {
                SaveAsGlobalWorkspace = SaveAsGlobalWorkspace,
            };
            return clone;
        }

        #endregion

        #region Member Variables

        private IWorkspaceManager _workspaceManager;
        private IKeyboardShortcutManager _keyboardShortcutManager;
        private ISerUser _serUser;
        private ISerSystem _serSystem;
        private bool _saveAsGlobalWorkspace;
        /// <summary>
        /// Starts true, so a workspace without a data object counts as savable.
        /// </summary>
        private bool _hasSaveWorkspacePermission = true;
        private bool _isUserIconVisible;
        private ObservableCollection<string> _shortcuts;
        private bool _isEditing;

        #endregion
    }
}
