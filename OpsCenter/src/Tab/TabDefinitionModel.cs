using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// A tab as the workspace keeps it: the server's tab (<see cref="ISerTab"/>) and its cell grid,
    /// with the mode, owner, shortcut and investigation range the client adds (see
    /// <see cref="WorkspaceDefinitionModel"/> for the same wrapper of a workspace).
    /// </summary>
    public class TabDefinitionModel : SeObservableObject, ITabDefinitionModel
    {
        private readonly ISerUser _serUser;
        private readonly ISecurityManager _securityManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;

        private ISerTab _tab;
        private ISerCellGridDefinition _layout;
        private TabModeModel _tabMode;
        private ExportPlaylistModel _exportPlaylist;
        private bool _isCollaborative;
        private bool _saveAsGlobalTab;
        private string _owner;
        private string _description;
        private double? _investigationTimelineZoom;
        private IList<ISerExportClip> _trimmedClips = new List<ISerExportClip>();
        private VideoAspectRatioMode? _videoAspectRatio;
        private bool? _collapseSpaceBetweenCells;

        public TabDefinitionModel(ISerTab tab, ISerCellGridDefinition layout, ISerUser serUser, ISecurityManager securityManager,
            IWorkspaceManager workspaceManager, IKeyboardShortcutManager keyboardShortcutManager, ILoginManager loginManager)
        {
            _tab = tab;
            _layout = layout;
            _serUser = serUser;
            _securityManager = securityManager;
            _workspaceManager = workspaceManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;
            _owner = tab?.SerDataObject?.Owner;
            _saveAsGlobalTab = tab?.SerDataObject != null && string.IsNullOrEmpty(_owner);
            _tabMode = (tab?.TabModeModelSerialized as string).DeserializeTabModeModel();
        }

        public ISerTab Tab
        {
            get { return _tab; }
            set { Set(ref _tab, value); }
        }

        public ISerCellGridDefinition Layout
        {
            get { return _layout; }
            set
            {
                if (Set(ref _layout, value))
                    NotifyPropertyChanged(nameof(LayoutID));
            }
        }

        public string LayoutID => Layout?.ID;

        public TabType TabType
        {
            get { return Tab.TabType; }
            set
            {
                if (Tab.TabType != value)
                {
                    Tab.TabType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public VideoQuality VideoQuality
        {
            get { return Tab.VideoQuality; }
            set
            {
                if (Tab.VideoQuality != value)
                {
                    Tab.VideoQuality = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public ISerPlaybackState CurrentSyncPlaybackState
        {
            get { return Tab.SyncPlaybackState; }
            set { Tab.SyncPlaybackState = value; NotifyPropertyChanged(); }
        }

        public bool IsCollaborative
        {
            get { return _isCollaborative; }
            set
            {
                if (Set(ref _isCollaborative, value))
                {
                    NotifyPropertyChanged(nameof(TabScope));
                    IsCollaborativeChanged?.Invoke(this, new EventArgs<bool>(value));
                }
            }
        }

        public event EventHandler<EventArgs<bool>> IsCollaborativeChanged;

        public uint SelectedCellIndex
        {
            get { return Tab.ActiveCellIndex; }
            set { Tab.ActiveCellIndex = value; NotifyPropertyChanged(); }
        }

        public Guid TabID
        {
            get { return Tab.Id; }
            set { Tab.Id = value; NotifyPropertyChanged(); }
        }

        /// <summary>The ID of the saved tab this one was opened from.</summary>
        public Guid SavedID
        {
            get { return Tab.SavedID; }
            set { Tab.SavedID = value; NotifyPropertyChanged(); }
        }

        public ISerDataObject SerDataObject
        {
            get { return Tab.SerDataObject; }
            set { Tab.SerDataObject = value; NotifyPropertyChanged(); }
        }

        /// <summary>The identity of this open tab, which a save does not change.</summary>
        public Guid TabInstanceId { get; } = Guid.NewGuid();

        public TabModeModel TabMode
        {
            get { return _tabMode; }
            set
            {
                if (Set(ref _tabMode, value))
                    NotifyPropertyChanged(nameof(IsSequence));
            }
        }

        public bool IsSequence => TabMode is SequenceTabModeModel;

        public string Name
        {
            get { return Tab.Name; }
            set
            {
                if (Tab.Name != value)
                {
                    Tab.Name = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(ToolTip));
                }
            }
        }

        public ExportPlaylistModel ExportPlaylist
        {
            get { return _exportPlaylist; }
            set { Set(ref _exportPlaylist, value); }
        }

        public TabScope TabScope
        {
            get
            {
                if (IsCollaborative)
                    return TabScope.Collaborative;
                if (SaveAsGlobalTab)
                    return TabScope.Global;
                if (!string.IsNullOrEmpty(Owner) && _serUser != null
                    && !string.Equals(Owner.RemoveLocalDomain(), (_serUser.UPN.HasValue() ? _serUser.UPN : _serUser.Name)?.RemoveLocalDomain(), StringComparison.OrdinalIgnoreCase))
                    return TabScope.OtherUser;
                return TabScope.None;
            }
        }

        /// <summary>
        /// Shared tabs have no owner; a personal tab belongs to the user (UPN first, else the name).
        /// </summary>
        public bool SaveAsGlobalTab
        {
            get { return _saveAsGlobalTab; }
            set
            {
                if (value)
                    Owner = null;
                else if (_serUser != null)
                    Owner = _serUser.UPN.HasValue() ? _serUser.UPN : _serUser.Name;
                _saveAsGlobalTab = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(TabScope));
            }
        }

        public string Owner
        {
            get { return _owner; }
            set
            {
                if (Set(ref _owner, value))
                    NotifyPropertyChanged(nameof(TabScope));
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (Set(ref _description, value))
                    NotifyPropertyChanged(nameof(ToolTip));
            }
        }

        public string ContentSummary => Layout?.Name;

        public string ToolTip => Description.HasValue() ? Description : Name;

        public string TabTypeGroupHeaderName => TabType.ToString();

        public string KeyboardShortcut
        {
            get { return Tab.KeyboardShortcut as string; }
            set
            {
                if (!Equals(Tab.KeyboardShortcut, value))
                {
                    Tab.KeyboardShortcut = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double? InvestigationTimelineZoom
        {
            get { return _investigationTimelineZoom; }
            set { Set(ref _investigationTimelineZoom, value); }
        }

        public IList<ISerExportClip> TrimmedClips
        {
            get { return _trimmedClips; }
            set { Set(ref _trimmedClips, value); }
        }

        public DateTime? InvestigationStartTime
        {
            get { return ToNullable(Tab.InvestigationStartTime); }
            set { Tab.InvestigationStartTime = value ?? default(DateTime); NotifyPropertyChanged(); }
        }

        public DateTime? InvestigationEndTime
        {
            get { return ToNullable(Tab.InvestigationEndTime); }
            set { Tab.InvestigationEndTime = value ?? default(DateTime); NotifyPropertyChanged(); }
        }

        public DateTime? InvestigationCurrentTime
        {
            get { return ToNullable(Tab.InvestigationCurrentTime); }
            set { Tab.InvestigationCurrentTime = value ?? default(DateTime); NotifyPropertyChanged(); }
        }

        /// <summary>Whether the user may save over this tab (its server object allows editing).</summary>
        public bool HasSaveTabPermission => Tab?.SerDataObject?.CanEdit ?? true;

        public VideoAspectRatioMode? VideoAspectRatio
        {
            get { return _videoAspectRatio; }
            set { Set(ref _videoAspectRatio, value); }
        }

        public bool? CollapseSpaceBetweenCells
        {
            get { return _collapseSpaceBetweenCells; }
            set { Set(ref _collapseSpaceBetweenCells, value); }
        }

        public void StoreTabSettings() => Tab.StoreTabSettings();

        public void RemoveTabSettings() => Tab.RemoveTabSettings();

        public bool IsEquivalentTo(ITabDefinitionModel tabDefinition)
        {
            if (tabDefinition == null)
                return false;
            if (ReferenceEquals(this, tabDefinition))
                return true;
            return tabDefinition.Name == Name
                && tabDefinition.TabType == TabType
                && tabDefinition.LayoutID == LayoutID
                && tabDefinition.VideoQuality == VideoQuality
                && tabDefinition.IsCollaborative == IsCollaborative
                && tabDefinition.SaveAsGlobalTab == SaveAsGlobalTab
                && tabDefinition.KeyboardShortcut == KeyboardShortcut
                && tabDefinition.Description == Description
                && tabDefinition.VideoAspectRatio == VideoAspectRatio
                && tabDefinition.CollapseSpaceBetweenCells == CollapseSpaceBetweenCells
                && ((tabDefinition.TabMode == null && TabMode == null) || (TabMode != null && TabMode.IsEquivalentTo(tabDefinition.TabMode)));
        }

        /// <summary>
        /// Sets the mode: a given mode type replaces a mode of another type; with none, the mode
        /// saved with the tab is restored, or the plain mode of the tab's type is used.
        /// </summary>
        public Task SetTabModeAsync(Type forceUpdateModeType = null)
        {
            if (forceUpdateModeType != null)
            {
                if (TabMode?.GetType() != forceUpdateModeType)
                    TabMode = (TabModeModel)Activator.CreateInstance(forceUpdateModeType);
            }
            else
            {
                TabMode = (Tab.TabModeModelSerialized as string).DeserializeTabModeModel()
                    ?? (TabType == TabType.Investigation ? (TabModeModel)new InvestigationTabModeModel() : new NormalTabModeModel());
            }
            return Task.CompletedTask;
        }

        public void SyncTabModeToView()
        {
            NotifyPropertyChanged(nameof(TabMode));
        }

        /// <summary>Switches the export playlist off, or keeps it when it is to be reloaded.</summary>
        public Task SetExportPlaylistAsync(bool reload = false)
        {
            if (!reload)
                ExportPlaylist = null;
            return Task.CompletedTask;
        }

        /// <summary>Writes the mode and the selected cell into the server's tab before it is saved.</summary>
        public void PrepareForSerialization(TabViewModelBase tabViewModel = null)
        {
            Tab.TabModeModelSerialized = TabMode.SerializeTabModeModel();
            if (tabViewModel is TabViewModel videoTab && videoTab.FindSelected() is Cell.CellViewModelBase selected)
            {
                var index = videoTab.CellViewModels.IndexOf(selected);
                if (index >= 0)
                    Tab.ActiveCellIndex = (uint)index;
            }
        }

        public ISerExportClip ToSerExportClip(TrimmedClipModel clipModel) => clipModel?.ToSerExportClip();

        public object Clone()
        {
            var clone = new TabDefinitionModel((ISerTab)Tab.Clone(), Layout, _serUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager)
            {
                TabMode = TabMode?.Clone() as TabModeModel,
                IsCollaborative = IsCollaborative,
                Owner = Owner,
                Description = Description,
                InvestigationTimelineZoom = InvestigationTimelineZoom,
                TrimmedClips = new List<ISerExportClip>(TrimmedClips ?? new List<ISerExportClip>()),
                VideoAspectRatio = VideoAspectRatio,
                CollapseSpaceBetweenCells = CollapseSpaceBetweenCells,
                ExportPlaylist = ExportPlaylist,
            };
            clone._saveAsGlobalTab = _saveAsGlobalTab;
            return clone;
        }

        public override string ToString() => Name;

        private static DateTime? ToNullable(DateTime value) => value == default(DateTime) ? (DateTime?)null : value;
    }
}
