using Common.Command;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;
using Unity;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Provides an implementation of <see cref="TabViewModelBase"/> for the standard tab view.
    /// </summary>
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        #region Properties

        public virtual ISerCellGridDefinition CurrentLayout
        {
            get
            {
                return _tabDefinition.Layout;
            }
            set
            {
                // The same layout instance, or null, is ignored, so repeat key presses and null
                // lookups raise no notifications and don't mark the tab dirty.
                if (value != null && TabDefinition.Layout != value)
                {
                    Trace.WriteLine($"Setting current layout to {value}");

                    // Only predefined layouts are accepted, so a layout object that matches none
                    // of them by ID is silently rejected here.
                    if (!IsAllowedLayoutById(value.ID))
                    {
                        Trace.WriteLine("Layout not allowed. Bail.");
                        return;
                    }

                    // Layout changes are refused while the tab is loading, so a saved layout being
                    // restored is not overwritten and the tab is not marked dirty part way
                    // through.
                    if (!IsFinishedLoading)
                    {
                        Trace.WriteLine("Not finished loading. Bail.");
                        return;
                    }

                    Trace.WriteLine("Pre Setting CurrentLayout to value.");
                    // This runs before the definition changes, so it still sees the old layout.
                    PreCurrentLayoutChanged();
                    Trace.WriteLine("Setting CurrentLayout to value.");

                    _tabDefinition.Layout = value;

                    // The notifications, the dirty check and the collab and monitor messages run
                    // through the dispatcher, so bindings and listeners see the layout already
                    // stored in the definition.
                    Dispatcher.Dispatch(() =>
                    {
                        NotifyPropertyChanged("CurrentLayout");
                        NotifyPropertyChanged("TabDefinition");
                        NotifyPropertyChanged("DisplayName");
                        CheckIsDirty();
                        ProcessSendCollabTabNotification();
                        ProcessSendMonitorNotification();
                    });
                }
            }
        }

        public override string DisplayName
        {
            get
            {
                //If this tab has a custom display name then always show that.
                if (CustomDisplayName.HasValue())
                {
                    return CustomDisplayName;
                }
                if (TabDefinition == null)
                {
                    return null;
                }

                // A dirty tab that was saved before shows its saved name with a trailing star, for
                // example "Lobby*", even if the live definition has been renamed.
                if (IsDirty && SavedDefinition != null)
                {
                    return string.Format("{0}*", SavedDefinition.Name);
                }

                if (string.IsNullOrEmpty(TabDefinition.Name))
                {
                    return GetDefaultName();
                }

                return TabDefinition.Name;
            }
        }

        protected virtual string GetDefaultName()
        {
            // With no layout the untitled label is formatted with an empty layout name.
            return string.Format(PhoenixStrings.TabUntitledVideoLabel, CurrentLayout != null ? CurrentLayout.Name : string.Empty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TabViewModel"/> has unsaved changes.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                // DisplayName is raised only on a real change, because the star suffix depends on
                // IsDirty.
                if (Set(ref _isDirty, value))
                {
                    NotifyPropertyChanged("DisplayName");
                    // Save reads IsDirty; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it again.
                    TabSaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TabViewModel"/> is read-only by setting IsActive = true;
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            protected set { Set(ref _isReadOnly, value); }
        }


        /// <summary>
        /// Get a value indicating if this tab can allow layout or cell changes which is required for workspace tabs that are in Maintenence mode. 
        /// </summary>
        public bool UserCanChangeCells
        {
            get
            {
                return _userCanChangeCells;
            }

            set
            {
                if (_userCanChangeCells != value)
                {
                    _userCanChangeCells = value;
                    NotifyPropertyChanged("UserCanChangeCells");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the user can save tabs or not.
        /// </summary>
        public bool HasSaveTabPermission
        {
            get
            {
                return _hasSaveTabPermission;
            }
            set
            {
                Set(ref _hasSaveTabPermission, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the user has Collaborative tab permission
        /// </summary>
        public bool HasSaveCollabTabPermission
        {
            get
            {
                return _hasSaveCollabTabPermission;
            }
            set
            {
                Set(ref _hasSaveCollabTabPermission, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if auto Ptz should be disabled when the cell is opened in a new window
        /// </summary>
        public bool IsNewWindowCheckAutoPtz
        {
            get { return _isNewWindowCheckAutoPtz; }
            set { _isNewWindowCheckAutoPtz = value; }
        }


        public override bool HasAudio
        {
            get
            {
                // Only an unmuted video cell whose audio model reports audio counts; muted cells
                // and other cell types never make the tab report audio.
                return CellViewModels
                    .OfType<VideoCellViewModelBase>()
                    .Any(vcvm => vcvm.AudioViewModel != null && vcvm.AudioViewModel.HasAudio && !vcvm.AudioViewModel.IsMuted);
            }
        }

        protected virtual bool IsAllowedLayoutById(string ID)
        {
            return LayoutManager.PredefinedLayouts.Any(g => g.ID.Equals(ID));
        }

        public virtual void DecreaseLayout()
        {
            var gridDefinition = LayoutManager.GetDecreasingLayout(CurrentLayout.ID);
            SetCurrentLayout(gridDefinition);
        }

        public virtual void IncreaseLayout()
        {
            var gridDefinition = LayoutManager.GetIncreasingLayout(CurrentLayout.ID);
            SetCurrentLayout(gridDefinition);
        }

        private void SetCurrentLayout(ISerCellGridDefinition layout)
        {
            if (CurrentLayout == layout)
                return;

            // Shrinking drops trailing cells in row order. Going from 16 cells to 9, the cells at
            // index 9 to 15 must close first. The layout only changes if every one of those
            // closes.
            int newLayoutCellCount = layout.Cells.Count;
            if (newLayoutCellCount < CurrentLayout.Cells.Count)
            {
                Trace.WriteLine($"Preparing to set Current Layout to {layout} from ShutdownManager");
                var cellsToRemove = CellViewModels.Skip(newLayoutCellCount).ToList();
                // The layout is applied inside the callback, so a refused or failed close leaves
                // the tab on its current layout with every cell still open.
                _shutdownManager.RequestClose(cellsToRemove, Success =>
                {
                    if (Success)
                        CurrentLayout = layout;
                }, true);
            }
            else
            {
                CurrentLayout = layout;
            }
        }

        public void ChangeLayout(ISerCellGridDefinition layoutDefinition)
        {
            // A maximized cell is restored first, so the new grid is not laid out behind a cell
            // that still covers the tab.
            if (CheckIsMaximizedCellActivated())
                GetMaximizedCellViewModel().MaximizeCellCommand.Execute(null);

            SetCurrentLayout(layoutDefinition);
        }

        private void ChangeLayout(Key key)
        {
            if (CheckIsMaximizedCellActivated())
                GetMaximizedCellViewModel().MaximizeCellCommand.Execute(null);

            // Number keys pick a layout directly. Both the keypad and main keyboard plus and minus
            // keys step the layout up or down.
            if (key.IsNumberKey())
            {
                var gridDefinition = LayoutManager.GetLayoutByKey(key);
                SetCurrentLayout(gridDefinition);
            }
            else if (key == Key.Add || key == Key.OemPlus)
            {
                IncreaseLayout();
            }
            else if (key == Key.Subtract || key == Key.OemMinus)
            {
                DecreaseLayout();
            }
        }

        public override void ChangeLayout(LayoutType layoutType)
        {
            Trace.WriteLine($"Attempting to set Current Layout to {layoutType}");
            SetCurrentLayout(LayoutManager.GetLayoutByEnum(layoutType));
        }

        public bool CheckIsDirty()
        {
            // While the tab is being built the flag is left alone and false is returned, so
            // restoring its state does not count as an edit.
            if (_isConstructing)
                return false;

            // A tab that has never been saved is always dirty.
            IsDirty = SavedDefinition == null || !SavedDefinition.IsEquivalentTo(_tabDefinition);

            //Binding Exports are dirty in themselves.  They are never dirty due to the tab needing to be saved.
            if (!(this is RetrimTabViewModel))
            {
                if (IsDirty)
                {
                    // Only a Saved status moves to IsDirty; Saving and other states are left
                    // alone, so a save still in progress keeps its status.
                    if (SaveStatus == InvestigationSaveStatus.Saved)
                    {
                        SaveStatus = InvestigationSaveStatus.IsDirty;
                    }
                    // The workspace is told on every dirty check that finds changes, not only on
                    // the first one.
                    Messenger?.Send(new ActiveWorkspaceIsDirtyMessage());
                }
            }
            return IsDirty;
        }

        #region Selection Code

        public CellViewModelBase GetFirstEmptyCellViewModel()
        {
            //use first empty cell OR could go by row\col location
            CellViewModelBase firstEmptyCellViewModel = null;
            var cells = GetViewModelsInRowColumnOrder();
            // A null or empty grid yields null, so callers must handle having no target cell.
            if (cells == null || cells.Count == 0) return null;

            //If maximized cell is first, use that regardless of content type
            var maximizedCellVm = cells.FirstOrDefault(c => c.IsMaximizedCellActivated);
            // A maximized cell wins even when it already holds content, because it is the only
            // cell the user can see.
            if (maximizedCellVm != null)
            {
                return maximizedCellVm;
            }

            for (int i = 0; i < cells.Count; i++)
            {
                // Map cells count as free, so new content may replace a map, but never video or
                // plugin content.
                if (cells[i].CellInfo == null || cells[i].CellInfo.ContentType == CellContentType.None || cells[i].CellInfo.ContentType == CellContentType.Map)
                {
                    firstEmptyCellViewModel = cells[i];
                    break;
                }
            }

            return firstEmptyCellViewModel;
        }

        public CellViewModelBase GetNextCellViewModel()
        {
            var cells = GetViewModelsInRowColumnOrder();
            if (cells == null || cells.Count == 0) return null;

            var maximizedCellVm = cells.FirstOrDefault(c => c.IsMaximizedCellActivated);
            if (maximizedCellVm != null)
            {
                return maximizedCellVm;
            }

            for (var i = 0; i < cells.Count; i++)
            {
                if (cells[i].IsSelected)
                {
                    // The modulo wraps to the first cell after the last one. With four cells and
                    // index 3 selected, index 0 is returned. If no cell is selected, null is
                    // returned.
                    return cells[(i + 1) % cells.Count];
                }
            }

            return null;
        }

        #endregion

        public override bool HasSelectedCell => FindSelected() != null;

        public CellViewModelBase GetMaximizedCellViewModel()
        {
            return CellViewModels.FirstOrDefault(v => v != null && v.IsMaximizedCellActivated);
        }

        /// <summary>
        /// Returns true if one of the cells in the tab is maximized.
        /// </summary>
        /// <returns></returns>
        public bool CheckIsMaximizedCellActivated()
        {
            return GetMaximizedCellViewModel() != null;
        }

        #endregion //Properties

        #region Commands

        /// <summary>
        /// Gets the Save Tab Command.
        /// </summary>
        public RelayCommand TabSaveCommand { get; private set; }

        /// <summary>
        /// Gets the Save As Tab Command.
        /// </summary>
        public AsyncDelegateCommand TabSaveAsCommand { get; private set; }

        /// <summary>
        /// Gets the Send To Tab Command.
        /// </summary>
        public RelayCommand TabSendCommand { get; private set; }

        public KeyBindingCommand ActivateCommand { get; set; }

        /// <summary>
        /// Gets the Activate Alt Command.
        /// </summary>
        public KeyBindingCommand ActivateAltCommand { get; private set; }

        /// <summary>
        /// Gets the Home Command.
        /// </summary>
        public KeyBindingCommand HomeCommand { get; private set; }

        /// <summary>
        /// Gets the Hide Call Up Dialog Command.
        /// </summary>
        public KeyBindingCommand<FrameworkElement> HideAssignDialogCommand { get; private set; }

        /// <summary>
        /// Gets the Escape Command.
        /// </summary>
        public KeyBindingCommand<FrameworkElement> EscapeCommand { get; private set; }

        /// <summary>
        /// Gets the Toggle Full Screen Command.
        /// </summary>
        public KeyBindingCommand ShowHideFullScreenCommand { get; private set; }


        /// <summary>
        /// Gets the Disconnect Selected Cell Set Stream Command
        /// </summary>   
        public KeyBindingCommand DisconnectCommand { get; private set; }

        /// <summary>
        /// Gets the Disconnect All Cells Command
        /// </summary>   
        public KeyBindingCommand DisconnectAllCommand { get; private set; }

        /// <summary>
        /// Gets the Toggle Sync Playback Group Command
        /// </summary>                                    
        public KeyBindingCommand ToggleSyncPlaybackGroupCommand { get; private set; }

        /// <summary>
        /// Gets the Fast Reverse Command
        /// </summary>   
        public KeyBindingCommand FastReverseCommand { get; private set; }

        /// <summary>
        /// Gets the Fast Forward Command
        /// </summary>   
        public KeyBindingCommand FastForwardCommand { get; private set; }

        /// <summary>
        /// Gets the Play/Pause Command
        /// </summary>   
        public KeyBindingCommand PlayPauseCommand { get; private set; }

        public KeyBindingCommand ReversePlayPauseCommand { get; private set; }

        /// <summary>
        /// Gets the Go Live Command
        /// </summary>   
        public KeyBindingCommand GoLiveCommand { get; private set; }

        /// <summary>
        /// Gets the Go to Previous Frame Command
        /// </summary>   
        public KeyBindingCommand FrameReverseCommand { get; private set; }

        /// <summary>
        /// Gets the Go to Next Frame Command
        /// </summary>                               
        public KeyBindingCommand FrameForwardCommand { get; private set; }

        /// <summary>
        /// Gets the Skip Back Command
        /// </summary>   
        public KeyBindingCommand SkipBackCommand { get; private set; }

        /// <summary>
        /// Gets the Skip Minutes Command
        /// </summary>   
        public KeyBindingCommand<int> SkipMinutesCommand { get; private set; }

        /// <summary>
        /// Gets the Skip Seconds Command
        /// </summary>   
        public KeyBindingCommand<int> SkipSecondsCommand { get; private set; }

        /// <summary>
        /// Gets the Next Cell Playback Source Command
        /// </summary>   
        public KeyBindingCommand NextSourceCommand { get; private set; }

        /// <summary>
        /// Gets the Previous Cell Playback Source Command
        /// </summary>   
        public KeyBindingCommand PreviousSourceCommand { get; private set; }

        /// <summary>
        /// Gets the Change Tab Mode Command
        /// </summary>                                                                                                   
        public RelayCommand<Type> ChangeTabModeCommand { get; private set; }

        /// <summary>
        /// Gets the Remove Self Downgrade Command.
        /// </summary>
        public AsyncOneAtATimeCommand RemoveSelfDowngradeCommand { get; }

        public RelayCommand<VideoAspectRatioMode> SetAspectRatioCommand { get; private set; }

        /// <summary>
        /// Gets or set the command to set the the state of thin Cell Borders.
        /// </summary>
        public RelayCommand<bool> SetThinCellBorderCommand { get; private set; }

        /// <summary>
        /// Returns true if the tab is dirty, or if it hasn't been saved before and a new site has been added; returns false while the tab is saving.
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteTabSaveCommand()
        {
            // A null user counts as a local admin. For a local admin on a single site, a tab that
            // was never saved can only be saved once it is dirty. Saving is always blocked while a
            // save is running.
            return (((!(_securityManager.SerUser?.IsLocalAdmin ?? true) || _loginManager.ConfigurationModel.UseMultipleSites) && SavedDefinition == null) || IsDirty) && !(SaveStatus == InvestigationSaveStatus.Saving);
        }

        /// <summary>
        /// Save a tab to the repository. If it's an existing tab, the save will be quiet. 
        /// If it's a new tab, the save as dialog will be provided to save a new tab.
        /// </summary>
        public void ExecuteTabSaveCommand()
        {
            // The status is set before branching, so CanExecute turns false at once and a second
            // click cannot start a second save.
            SaveStatus = InvestigationSaveStatus.Saving;

            Log.Debug(DisplayName);

            // A tab with a saved copy that is no longer in the workspace list is also treated as
            // new, so it goes through Save As instead of a quiet save.
            if (SavedDefinition == null || (TabDefinition != null && WorkspaceManager.TabDefinitions.FirstOrDefault(def => def.TabID == TabDefinition.TabID) == null))
            {
                //new tab
                ExecuteTabSaveAsCommand().RunAsync();
            }
            else
            {
                //existing tab
                Messenger.Send(new TabSavingMessage(this, null, null));
            }
        }

        /// <summary>
        /// Determines whether the SaveAsCommand can be executed.
        /// Returns false if a new site hasn't been added.
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteTabSaveAsCommand()
        {
            return !(_securityManager.SerUser?.IsLocalAdmin ?? true) || (_loginManager.ConfigurationModel.UseMultipleSites);
        }

        /// <summary>
        /// Save a tab to the repository. Spawn the save dialog so that the user can override any default saved values.
        /// </summary>
        public async Task ExecuteTabSaveAsCommand()
        {
            var viewModel = await GetTabSaveAsWindowViewModel((TabDefinition?.TabMode) is CollabTabModeModel, null);
            OnTabSaveAs(viewModel);
        }

        protected virtual async Task<TabSaveAsWindowViewModel> GetTabSaveAsWindowViewModel(bool defaultToCollab, Type changingModeTo = null)
        {
            var viewModel = _viewModelFactory.CreateTabSaveAsWindowViewModel(this);
            // The collab checkbox needs both the repository permission and a standard tab type.
            // The awaited permission check means the dialog model is only ready after a repository
            // round trip.
            viewModel.IsCollabTabCheckBoxVisible = await _securityManager.Repository.HasCollabTabPermission() && TabDefinition.TabType == TabType.Standard;
            // A sequence tab hides the collab option unless the caller asked to default to collab.
            if (TabDefinition.TabMode is SequenceTabModeModel && !defaultToCollab)
            {
                viewModel.IsCollabTabCheckBoxVisible = false;
            }
            viewModel.ChangingModeTo = changingModeTo;
            if (viewModel.IsCollabTabCheckBoxVisible && defaultToCollab)
            {
                //if they're going from a sequence tab to a collab tab by way of the check collab tab button check the default in the dialog
                viewModel.SaveAsCollabTab = true;
            }
            return viewModel;
        }

        public bool ShouldShowTabSendMenuItem
        {
            get
            {
                return _loginManager.ConfigurationModel.UseMultipleSites || SavedViewManager.HasLaunchRemoteViewsPermissions;
            }
        }

        /// <summary>
        /// Send a tab to the saved view launcher
        /// </summary>
        private async void ExecuteTabSendCommand()
        {
            // A monitor-control device is checked first, from resources already loaded; only if
            // none is found are UI and monitor devices fetched from the repository.
            var hasCollabMonitor = _securityManager.Repository.Devices.Resources?.Any(dev => dev.DeviceType == DeviceType.DranetiaMonitorControl) == true;
            if (hasCollabMonitor != true)
            {
                var uiAndCollabMonitors = await _securityManager.Repository.Devices.GetUiAndMonitorDevicesAsync();
                hasCollabMonitor = uiAndCollabMonitors.Any();
            }

            // With no destination the user gets an error dialog and nothing is sent.
            if (hasCollabMonitor != true)
            {
                var errorDialogVM = new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, PhoenixStrings.NoDestinationsFound);
                _globalWindowManager.ShowErrorDialog(errorDialogVM);
                return;
            }

            ITabDefinitionModel tabDefinition;
            // Collaborative tabs are sent as they are. Standard tabs are sent as a copy that
            // carries each cell's current playback position.
            if (!TabDefinition.IsCollaborative)
            {
                var tabToSend = GetStandardTabToSendWithSendTo();
                tabDefinition = tabToSend;
            }
            else
            {
                tabDefinition = TabDefinition;
            }

            _sendToHelper.SendTabToSavedViewLauncher(tabDefinition, SavedViewLauncherPosition.ACTIVE_TAB);
        }

        private TabDefinitionModel GetStandardTabToSendWithSendTo()
        {
            //Clone the current definition
            TabDefinitionModel tdm = (TabDefinitionModel)TabDefinition.Clone();

            //Clone doesn't set all of the fields (like the ID) so let's do that here:
            if (tdm.TabID == Guid.Empty)
            {
                //New tab - Set its name to the default so it doesn't say "Video" or "Investigation" during TabSave() when
                //we call "Tab With ID does not exist in ..."
                tdm.Name = tdm.Tab.TabType == TabType.Investigation
                    ? PhoenixStrings.CurrentInvestigationTabText
                    : PhoenixStrings.CurrentTabText;

                //This will fill in all of the missing data or close the current windows if necessary
                tdm.PrepareForSerialization(this);
            }

            //Now we'll iterate through all of the cells.  Let's make a copy of them that has the current
            //playback stuff defined in it.  We will then replace the cells in the new TabDefinition
            foreach (var cellViewModelBase in CellViewModels)
            {
                VideoCellViewModelBase vcvm = cellViewModelBase as VideoCellViewModelBase;
                if (vcvm != null && vcvm.CellInfo != null)
                {
                    //When we're sending a tab send, we want it to look a bit different.  So let's create a copy of the current tab and replace each
                    //cell with the single or sync playback states (depending on if the cell is in sync playback mode)
                    ISerPlaybackState playbackState = vcvm.GetCurrentPlaybackManager().GetPlaybackState();
                    // Each cell is cloned so that setting its playback state does not change the
                    // live cell or the tab being shown.
                    object clone = ((ICloneable)vcvm.CellInfo).Clone();
                    ISerCell serCell = clone as ISerCell;

                    // The state goes into the sync or single slot to match how the cell is
                    // playing, so the receiver resumes in the same mode.
                    if (vcvm.CellPlaybackHelper.HasSyncPlaybackTriggered())
                    {
                        serCell.SyncPlaybackState = playbackState;
                    }
                    else
                    {
                        serCell.SinglePlaybackState = playbackState;
                    }

                    var index = CellViewModels.IndexOf(cellViewModelBase);
                    // Cells are matched to the cloned definition by position. A cell whose index
                    // is past the end of the clone's cells is logged and sent without its playback
                    // state.
                    if (index == -1)
                    {
                        Log.Debug($"Did not find cell {cellViewModelBase} in CellViewModels");
                    }
                    else if (index >= tdm.Tab.Cells.Count)
                    {
                        Log.Debug($"index {index} is out of range for cloned tab cells count {tdm.Tab.Cells.Count}");
                    }
                    else
                    {
                        // RemoveAt followed by Insert keeps the cell order and the count
                        // unchanged.
                        tdm.Tab.Cells.RemoveAt(index);
                        tdm.Tab.Cells.Insert(index, serCell);
                    }
                }
            }

            return tdm;
        }

        /// <summary>
        /// Do all the pre and post things needed to execute PTZ on the selected cell.
        /// </summary>
        public void ExecuteActivatePtzCommand()
        {
            CellViewModelBase cellViewModel = FindSelected();
            if (cellViewModel == null)
            {
                return;
            }

            if (cellViewModel.IsCellCallUpDialogVisible)
            {
                //Don't do this if the cell call up dialog is shown (which is the assign or digital ptz keypad dialog)
                return;
            }

            if (cellViewModel is ICanPtz)
            {
                // The cast assumes every ICanPtz cell here is a VideoCellViewModelBase; any other
                // ICanPtz type would throw.
                VideoCellViewModelBase videoCellViewModel = (VideoCellViewModelBase)cellViewModel;
                var dataSource = videoCellViewModel.DataSource;
                if (dataSource == null)
                    return;

                if (dataSource.IsPTZ)
                {
                    videoCellViewModel.ActivatePtzCommand.Execute(null);
                }
                else
                {
                    //Since the CellPtzHelper now just proxies the digital ptz commands, we can call the activate the digital PTZ command directly
                    videoCellViewModel.ExecuteActivateDigitalPtzCommand();
                }
            }
            else if (cellViewModel.CellInfo.ContentType == CellContentType.Plugin)
            {
                ((PluginCellViewModel)cellViewModel).ExecuteActivatePtzCommand();
            }
        }


        /// <summary>
        /// Quickly enable/disable Digital PTZ regardless if it's enabled or not in the Call Up Window
        /// </summary>
        public void ExecuteActivateDigitalPtzCommand()
        {
            CellViewModelBase cellViewModel = FindSelected();
            if (cellViewModel is ICanPtz)
            {
                ((VideoCellViewModelBase)cellViewModel).ExecuteActivateDigitalPtzCommand();
            }
        }


        private void ExecuteAltKeyDown()
        {
            CellViewModelBase cellViewModel = FindSelected();
            if (cellViewModel == null)
            {
                return;
            }

            // Key repeat sends many key-down events. This flag lets only the first one through
            // until the key goes up.
            if (_altKeyIsDown)
            {
                return;
            }

            if (cellViewModel is VideoCellViewModelBase)
            {
                _altKeyIsDown = true;
                ((VideoCellViewModelBase)cellViewModel).ExecuteAltKeyPress();
            }
        }

        private void ExecuteAltKeyUp()
        {
            CellViewModelBase cellViewModel = FindSelected();
            if (cellViewModel == null)
            {
                return;  //If nothing is selected don't do anything.
            }

            if (cellViewModel is VideoCellViewModelBase)
            {
                // The flag is only cleared when the selected cell is a video cell, so moving the
                // selection away while the key is down can leave it set.
                _altKeyIsDown = false;
                ((VideoCellViewModelBase)cellViewModel).ExecuteAltKeyPress();
            }
        }

        /// <summary>
        /// Hide the Cell Call Up Dialog
        /// </summary>
        private void ExecuteHideCellCallUpDialogCommand(FrameworkElement elementToGetFocus)
        {
            CellViewModelBase cellViewModel = FindSelected();
            if (cellViewModel == null)
            {
                return; //If nothing is selected, then don't execute this, messes DigitalPtz otherwise
            }
            cellViewModel.HideCellCallUpDialog();

            UpdateCellRefreshRate(cellViewModel as VideoCellViewModelBase);
            if (elementToGetFocus != null)
                elementToGetFocus.Focus();
        }
        private void UpdateCellRefreshRate(VideoCellViewModelBase videoViewModel)
        {
            videoViewModel?.UpdateRefreshRate();
        }

        /// <summary>
        /// If a modal dialog is active, close it via the Parent Window. Otherwise, toggle out of PTZ mode on the selected cell.
        /// </summary>
        public void ExecuteEscapeCommand(FrameworkElement elementToGetFocus)
        {
            CellViewModelBase cellViewModel = FindSelected();
            // Returning without handling lets Escape reach the parent window, for example to close
            // a dialog.
            if (cellViewModel == null || cellViewModel is EmptyCellViewModel)
            {
                return; //If nothing is selected or the selected cell is an empty cell, bubble the escape key
            }

            // A handler can claim the Escape press, in which case none of the steps below run.
            if (!OnPerformingUserPlaybackAction(cellViewModel, UserPlaybackAction.EscapeButtonPressed))
                return;

            if (cellViewModel.IsCellCallUpDialogVisible)
            {
                // Call up keypad or assign dialog visible, hide it
                cellViewModel.HideCellCallUpDialog();
                UpdateCellRefreshRate(cellViewModel as VideoCellViewModelBase);
            }
            else if (cellViewModel.IsPtzStatus)
            {
                // PTZ status visible, hide it
                if (cellViewModel.WantsJoystickOrKeyboardInput)
                {
                    //let them press escape to get out of this mode. Keeps people from getting stuck in joystick mode.
                    if (cellViewModel is PluginCellViewModel)
                    {
                        (cellViewModel as PluginCellViewModel).EscKeyPressed();
                    }
                    else
                    {
                        // The input mode, the controller stop and the null controller are all
                        // reset here, so the keyboard and joystick stop driving the camera.
                        cellViewModel.WantsJoystickOrKeyboardInput = false;
                        cellViewModel.LastInputMode = CellInputMode.NavigationInputMode;
                        var ptzController = CurrentPtzController.PtzController as PtzControllerBase;
                        ptzController?.Stop().RunAsync();
                        CurrentPtzController.PtzController = NullPtzController.Instance;
                    }
                }
                else
                {
                    //activate ptz status on this cell via the keyboard if data source can ptz
                    if (cellViewModel is PluginCellViewModel)
                    {
                        (cellViewModel as PluginCellViewModel).ExecuteActivatePtzCommand();
                    }
                    else if (cellViewModel is VideoCellViewModelBase)
                    {
                        var videoCellViewModelBase = (cellViewModel as VideoCellViewModelBase);

                        cellViewModel.WantsJoystickOrKeyboardInput = true;
                        cellViewModel.LastInputMode = CellInputMode.PtzInputMode;
                        // Keyboard and joystick PTZ input is routed to this cell's controller
                        // until Escape is pressed again.
                        CurrentPtzController.PtzController = videoCellViewModelBase.CellPtzHelper.PtzController;
                    }
                }
            }
            else if (cellViewModel.IsMaximizedCellActivated)
            {
                // Currently maximized, concept is to un-maximize
                ToggleMaximizeSelectedCell();
            }
            else
            {
                // Playback controls visible, cruise control off
                ICanDoPlayback selectedCellCanDoPlayback = cellViewModel as ICanDoPlayback;
                // Escape only toggles playback input for cells that are not live; live cells
                // ignore this branch.
                if (selectedCellCanDoPlayback != null && selectedCellCanDoPlayback.GetCurrentPlaybackManager().CurrentVcrMode != VcrMode.LiveVcrMode)
                {
                    if (cellViewModel.WantsJoystickOrKeyboardInput)
                    {
                        // Toggle the mode of the selected cell
                        CurrentPtzController.PtzController = NullPtzController.Instance;
                        cellViewModel.WantsJoystickOrKeyboardInput = false;
                        cellViewModel.LastInputMode = CellInputMode.NavigationInputMode;
                        //If the cell is a member of a syncplayback group, set all the cells in the group to the same state as this cell it is escaped from
                        if (selectedCellCanDoPlayback.SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(selectedCellCanDoPlayback))
                        {
                            // Every member of the sync group is returned to navigation mode, so
                            // the grouped cells stay in the same input mode.
                            foreach (ICanDoPlayback canDoPlayback in selectedCellCanDoPlayback.SyncPlaybackManager.SyncPlaybackGroup)
                            {
                                var vcvm = canDoPlayback as VideoCellViewModelBase;
                                if (vcvm != null)
                                {
                                    vcvm.LastInputMode = CellInputMode.NavigationInputMode;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Toggle the mode of the selected cell
                        cellViewModel.WantsJoystickOrKeyboardInput = true;
                        cellViewModel.LastInputMode = CellInputMode.PlaybackInputMode;
                    }
                }
            }
            // The source tooltip is closed on every Escape that gets this far, whatever branch
            // ran.
            ExecuteCloseSourceTooltip();
        }
        #endregion //Commands
    }
}
