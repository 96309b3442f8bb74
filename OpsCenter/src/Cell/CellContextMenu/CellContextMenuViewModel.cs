/*
 * Drives a video cell's right-click menu. It collects menu items tagged by MenuItemGroup into a
 * local list, then publishes them in one batch into a collection that the view binds to. Each time
 * the menu opens, visibility predicates decide again which items show. Initialize must run first,
 * or BuildContextMenu returns without building. On first opening, the opening command builds the
 * menu, fills the PTZ preset and pattern submenus, and applies any current stream error. Later
 * stream errors arrive through a property observer on the helper and either hide every non-Static
 * item or rebuild the menu.
 */
using System;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.UI.Cell;
using StreamError = Dranetia.Phoenix.DataTypes.Streaming.StreamError;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    /// <summary>
    /// View model for one cell's context menu. The constructor receives its collaborators, and
    /// Initialize sets the per-cell data source and helper.
    /// </summary>
    public class CellContextMenuViewModel : SeViewModelBase, ICellContextMenuViewModel
    {
        /// <summary>
        /// The published menu list. Its SynchronizeRoot is the lock taken whenever items are
        /// cleared, added or walked, so a build and a visibility pass do not interleave on it.
        /// </summary>
        private readonly Common.Paging.BatchedObservableCollection<IMenuItemModel> _menuItems;
        private readonly ISendToHelper _sendToHelper;
        private readonly ISecurityManager _securityManager;
        private readonly ICanPtz _ptzAble;
        private readonly IHaveRelays _haveRelays;
        private readonly Common.Threading.IDispatcher _dispatcher;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ICellPlaybackHelper _cellPlaybackHelper;
        private readonly IDrareDorManager _drareDorManager;
        /// <summary>
        /// Set by Initialize. Several builders and predicates use it without a null check, so they
        /// rely on Initialize having received a data source.
        /// </summary>
        private ISerDataSource _dataSource;
        private ICellContextMenuHelper _cellContextMenuHelper;
        /// <summary>
        /// Stamped with DateTime.Now when the menu closes and exposed through
        /// LastPtzContextMenuClose.
        /// </summary>
        private DateTime _lastPtzContextMenuClose;
        private bool _cellContextMenuOpen;
        /// <summary>
        /// Refreshed as a side effect each time a mapping item's visibility is evaluated.
        /// </summary>
        private bool _mappingContextMenuLoaded;
        private bool _showEditDataSourceItem;
        /// <summary>
        /// True between Initialize and Cleanup. BuildContextMenu does nothing while it is false.
        /// </summary>
        private bool _initiated;
        /// <summary>
        /// Copied from the data source during a build, so ShouldShowPixelSearchItem returns false
        /// until BuildPixelSearchMenu has run in the current build.
        /// </summary>
        private bool _isPixelSearchPossible;
        /// <summary>
        /// Set once items are published. The opening command rebuilds only while this is false, and
        /// OnStreamError ignores errors until it is true.
        /// </summary>
        private bool _isMenuBuilt;
        /// <summary>
        /// Guards against overlapping builds. It is checked and set under the collection's lock and
        /// cleared in BuildContextMenu's finally block.
        /// </summary>
        private bool _isMenuBuilding;
        /// <summary>
        /// Cursor position relative to the PTZ element, captured when the menu opens. It is null
        /// when no input element is available, and linked centring then does nothing.
        /// </summary>
        private Point? _cellContextMenuPoint;
        /// <summary>
        /// Holds the observer that routes the helper's StreamError changes to OnStreamError. Each
        /// Initialize replaces it.
        /// </summary>
        private PropertyObserver<ICellContextMenuHelper> _cellMenuHelperObserver;

        public CellContextMenuViewModel(
            ISendToHelper sendToHelper,
            ISecurityManager securityManager,
            IDispatcher dispatcher,
            ICanPtz ptzAble,
            IGlobalWindowManager globalWindowManager,
            IWorkspaceManager workspaceManager,
            ICellPlaybackHelper cellPlaybackHelper,
            IDrareDorManager drareDorManager,
            IHaveRelays haveRelays
            )
        {
            _dispatcher = dispatcher;
            _sendToHelper = sendToHelper;
            _securityManager = securityManager;
            _ptzAble = ptzAble;
            _globalWindowManager = globalWindowManager;
            _workspaceManager = workspaceManager;
            _cellPlaybackHelper = cellPlaybackHelper;
            _drareDorManager = drareDorManager;
            _haveRelays = haveRelays;
            // Opening uses an async command because its handler awaits the build, the relay query
            // and the PTZ queries.
            CellViewContextMenuOpeningCommand = new AsyncDelegateCommand<RoutedEventArgs>(ExecuteCellViewContextMenuOpeningCommand);
            CellViewContextMenuClosedCommand = new RelayCommand<RoutedEventArgs>(ExecuteCellViewContextMenuClosedCommand);
            CellViewContextMenuOpenedCommand = new RelayCommand<RoutedEventArgs>(ExecuteCellViewContextMenuOpenedCommand);
            RotateCommand = new RelayCommand<VideoRotation>(ExecuteRotateCommand);
            SimpleMotionOverlayCommand = new RelayCommand(ExecuteSimpleMotionOverlayCommand);
            AnalyticsOverlayCommand = new RelayCommand(ExecuteAnalyticsOverlayCommand);
            LatencyMeasurementModeCommand = new RelayCommand(ExecuteLatencyMeasurementModeCommand);
            VideoStatsCommand = new RelayCommand(ExecuteVideoStatsCommand);
            // Only the pixel search and Vx toolbox commands have CanExecute predicates; the other
            // commands can always execute.
            PixelSearchCommand = new RelayCommand(ExecutePixelSearch, CanExecutePixelSearch);
            OpenVxToolboxCommand = new RelayCommand(ExecuteOpenVxToolbox, CanOpenVxToolbox);

            try
            {
                // Create takes the dispatcher. If it throws, the failure is logged at debug level
                // and a plain collection built without the dispatcher is used, so construction
                // still succeeds.
                _menuItems = BatchedObservableCollection<IMenuItemModel>.Create(_dispatcher);
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
                _menuItems = new BatchedObservableCollection<IMenuItemModel>();
            }
        }

        public AsyncDelegateCommand<RoutedEventArgs> CellViewContextMenuOpeningCommand { get; }

        public RelayCommand<RoutedEventArgs> CellViewContextMenuOpenedCommand { get; }

        public RelayCommand<RoutedEventArgs> CellViewContextMenuClosedCommand { get; }

        public RelayCommand<VideoRotation> RotateCommand { get; }

        public RelayCommand SimpleMotionOverlayCommand { get; }

        public RelayCommand AnalyticsOverlayCommand { get; }

        public RelayCommand LatencyMeasurementModeCommand { get; }

        public RelayCommand VideoStatsCommand { get; }

        /// <summary>
        /// Has a public setter. The pixel search item receives whatever command this holds at build
        /// time.
        /// </summary>
        public RelayCommand PixelSearchCommand { get; set; }

        public RelayCommand OpenVxToolboxCommand { get; set; }

        public BatchedObservableCollection<IMenuItemModel> MenuItems => _menuItems; 

        public bool CellContextMenuOpen => _cellContextMenuOpen; 

        public bool MappingContextMenuLoaded => _mappingContextMenuLoaded; 

        public DateTime LastPtzContextMenuClose => _lastPtzContextMenuClose; 

        /// <summary>
        /// Returns false when there is no data source. Otherwise the repository's add-client-event
        /// permission for the source's system decides, and the result enables Send To and Manage
        /// Tags.
        /// </summary>
        public Task<bool> HasLaunchRemoteViewsPermission()
        {
            if (_dataSource != null)
            {
                return _securityManager.Repository.HasAddClientEventPermission(_dataSource.SystemId);
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Resets both build flags, so the next opening builds the menu for this source and helper.
        /// Items already in MenuItems are not cleared here.
        /// </summary>
        public void Initialize(ISerDataSource dataSource, ICellContextMenuHelper cellContextMenuHelper)
        {
            _isMenuBuilt = false;
            _isMenuBuilding = false;
            _dataSource = dataSource;
            _cellContextMenuHelper = cellContextMenuHelper;
            // Every change to the helper's StreamError property is routed to OnStreamError, which
            // ignores it until the menu has been built.
            _cellMenuHelperObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper).RegisterHandler(helper => helper.StreamError, async helper => await OnStreamError(helper.StreamError));
            _initiated = true;
            // Captured once here. The Edit Source item keeps this value until Initialize runs
            // again.
            _showEditDataSourceItem = _dataSource != null && _dataSource.CanEdit;
        }

        /// <summary>
        /// Clears _initiated before clearing items, so a build started afterwards returns early. It
        /// also unregisters from the default messenger and resets the build flags for a later
        /// Initialize.
        /// </summary>
        public override void Cleanup()
        {
            _initiated = false;
            MenuItems.Clear();
            Messenger.Default.Unregister(this);
            base.Cleanup();
            _isMenuBuilt = false;
            _isMenuBuilding = false;
        }

        /// <summary>
        /// Builds context menus
        /// </summary>
        public async Task BuildContextMenu()
        {
            // Without Initialize there is no data source or helper to build from.
            if (!_initiated)
            {
                Log.Info("Context Menu not built. I bet you're an overlay plugin trying to gum up the works.");
                return;
            }

            // if the menu items are already building, we don't want to possibly mess up the menu by building again
            lock (_menuItems.SynchronizeRoot)
            {
                // A caller that arrives while a build is running returns at once and does not wait
                // for that build to finish.
                if (_isMenuBuilding)
                {
                    return;
                }
                // Cleared under the same lock as the flag, so the bound collection stays empty for
                // the whole build until the batch is added.
                MenuItems.Clear();
                _isMenuBuilding = true;
            }

            try
            {
                // Reset before the builders run, so pixel search stays hidden if the build fails
                // before BuildPixelSearchMenu.
                _isPixelSearchPossible = false;
                // Items are gathered locally and published only after every builder finishes, so
                // the bound menu never holds a partial set from this build.
                var buildingMenuItems = new List<IMenuItemModel>();
                var hasLaunchViewsPermission = await HasLaunchRemoteViewsPermission();
                // This call order fixes the order of the published items: core, diagnostics,
                // sequence, relays, PTZ, pixel search, mapping.
                BuildCoreMenu(buildingMenuItems, hasLaunchViewsPermission);
                BuildDiagnosticsMenu(buildingMenuItems);
                BuildSequenceMenu(buildingMenuItems);

                // The relay entry is added before its awaited device query, so its position in the
                // list is fixed whatever the query returns.
                await BuildRelaysContextMenu(buildingMenuItems);

                BuildPtzMenu(buildingMenuItems);
                BuildPixelSearchMenu(buildingMenuItems);
                BuildMappingMenu(buildingMenuItems);

                // Additions run inside DeferNotification's scope, and the lock keeps other walkers
                // of MenuItems out while they happen.
                using (_menuItems.DeferNotification())
                {
                    lock (_menuItems.SynchronizeRoot)
                    {
                        foreach (var menuItem in buildingMenuItems)
                        {
                            MenuItems.Add(menuItem);
                        }
                    }
                }
                // Set only when every step succeeded. A failed build leaves it false, so the next
                // opening tries again.
                _isMenuBuilt = true;
            }
            catch (Exception exception)
            {
                // An exception from any builder is logged and swallowed. MenuItems then stays
                // cleared, or partly filled if publishing itself failed.
                Log.DebugException(exception);
            }
            finally
            {
                // Cleared without taking the lock. This is what lets the next BuildContextMenu go
                // ahead.
                _isMenuBuilding = false;
            }
        }

        /// <summary>
        /// Adds the fixed entries. Send To and Manage Tags follow the remote-views permission, and
        /// Edit Source follows the flag captured in Initialize. The camera-config item is the only
        /// item in the Static group, so it alone stays visible when a stream error hides the rest.
        /// </summary>
        private void BuildCoreMenu(List<IMenuItemModel> menuItems, bool hasLaunchViewsPermission)
        {
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.SendToText,
                hasLaunchViewsPermission,
                MenuItemGroup.Core,
                new RelayCommand(CellViewContextMenu_SendCellClicked)));

            menuItems.Add(new MenuItemModel(
                PhoenixStrings.EditSourceMenu,
                _showEditDataSourceItem,
                MenuItemGroup.Core,
                new RelayCommand(CellViewContextMenu_EditSourceClicked)));

            menuItems.Add(new MenuItemModel(
                PhoenixStrings.ManageTagsMenuTitle,
                hasLaunchViewsPermission,
                MenuItemGroup.Core,
                new RelayCommand(CellViewContextMenu_ManageTagsClicked)));

            menuItems.Add(new MenuItemModel(
                PhoenixStrings.OpenCameraConfig,
                true,
                MenuItemGroup.Static,
                new RelayCommand(CellViewContextMenu_OpenCameraConfigInBrowser)));

            // Visibility is evaluated once, at build time, from CanOpenVxToolbox. The item shares
            // the OpenVxToolboxCommand instance.
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.OpenDrareDor,
                CanOpenVxToolbox(),
                MenuItemGroup.Core,
                OpenVxToolboxCommand));

            // Receives both the current result and the predicate itself, so entering pixel search
            // or immersive mode hides the rotate menu on the next visibility refresh.
            var rotateMenu = new MenuItemModel(PhoenixStrings.RotateContextMenuHeader, ShouldShowRotateMenu(), MenuItemGroup.Core, isVisibleAction: ShouldShowRotateMenu);
            // All four rotation items share RotateCommand and carry their own VideoRotation, which
            // the command passes to the helper's SetRotate.
            rotateMenu.AddSubMenuItem(new RotateSubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.Rotate0ContextMenuHeader, RotateCommand, VideoRotation.None));
            rotateMenu.AddSubMenuItem(new RotateSubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.Rotate90ContextMenuHeader, RotateCommand, VideoRotation.Rotate90));
            rotateMenu.AddSubMenuItem(new RotateSubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.Rotate180ContextMenuHeader, RotateCommand, VideoRotation.Rotate180));
            rotateMenu.AddSubMenuItem(new RotateSubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.Rotate270ContextMenuHeader, RotateCommand, VideoRotation.Rotate270));
            menuItems.Add(rotateMenu);
        }

        /// <summary>
        /// The Diagnostics parent is always visible, and its children toggle overlays on the
        /// helper. The two analytics items share one predicate and differ only in the overlay they
        /// name and the command they run. The latency item also requires the administrator role.
        /// </summary>
        private void BuildDiagnosticsMenu(List<IMenuItemModel> menuItems)
        {
            var diagnosticsMenu = new MenuItemModel(PhoenixStrings.DiagnosticsContextMenuHeader, true, MenuItemGroup.Core);
            diagnosticsMenu.AddSubMenuItem(new VideoStatsMenuItemModel(_cellContextMenuHelper, PhoenixStrings.VideoStatisticsButton, VideoStatsCommand));
            diagnosticsMenu.AddSubMenuItem(new AnalyticsOverlaySubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.AnalyticsOverlaySimpleMotionButton, TombstoneOverlay.SimpleMotionOverlay, ShouldShowAnalyticsOverlayMenuItem, SimpleMotionOverlayCommand));
            diagnosticsMenu.AddSubMenuItem(new AnalyticsOverlaySubMenuItemModel(_cellContextMenuHelper, PhoenixStrings.AnalyticsOverlayDrawingDataButton, TombstoneOverlay.AnalyticsDrawingDataOverlay, ShouldShowAnalyticsOverlayMenuItem, AnalyticsOverlayCommand));
            diagnosticsMenu.AddSubMenuItem(new LatencyMeasurementMenuItemModel(_cellContextMenuHelper, PhoenixStrings.LatencyMeasurementToolButton, ShouldShowLatencyMeasurementToolMenu, LatencyMeasurementModeCommand));
            menuItems.Add(diagnosticsMenu);
        }

        /// <summary>
        /// Start and Pause begin hidden. On opening, their predicates read IsPlaying from a
        /// SequenceTabModeViewModel, so exactly one of them shows in a sequence tab and neither
        /// shows in any other tab mode.
        /// </summary>
        private void BuildSequenceMenu(List<IMenuItemModel> menuItems)
        {
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.SequenceStartButtonText,
                false,
                MenuItemGroup.Sequence,
                new RelayCommand(StartSequence),
                isVisibleAction: ShouldShowStartSequenceItem)); // IsPlaying
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.SequencePauseButtonText,
                false,
                MenuItemGroup.Sequence,
                new RelayCommand(PauseSequence),
                isVisibleAction: ShouldShowStopSequenceItem)); // IsPlaying
        }

        /// <summary>
        /// Adds the PTZ skeleton: a separator, Home, Presets, Patterns, Refresh, Send Preset and
        /// linked-PTZ centring. UpdatePtzContextMenu later fills the submenus, and
        /// ShowPtzContextMenu sets visibility. Later code finds these items by group plus header
        /// text, so the headers must stay unique within the PTZ group.
        /// </summary>
        private void BuildPtzMenu(List<IMenuItemModel> menuItems)
        {
            menuItems.Add(new SeparatorMenuItemModel(MenuItemGroup.Ptz, ShouldShowCommonPtzMenu)); // Common
            // The command parameter starts as null. UpdatePtzContextMenu sets it to the first
            // preset in sorted order.
            menuItems.Add(new MenuItemModel<IPreset>(
                PhoenixStrings.HomePresetMenuItem,
                false,
                MenuItemGroup.Ptz,
                new AsyncDelegateCommand<IPreset>(PresetOrPatternClicked),
                null,
                isVisibleAction: ShouldShowCommonPtzMenu)); // Common
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.PresetsMenuItem,
                false,
                MenuItemGroup.Ptz,
                isVisibleAction: ShouldShowCommonPtzMenu)); // Common
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.PatternMenuItem,
                false,
                MenuItemGroup.Ptz,
                isVisibleAction: ShouldShowPhysicalPtzMenu)); // Only PhysicalPtzController
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.RefreshPatternsAndPresetsText,
                false,
                MenuItemGroup.Ptz,
                new AsyncDelegateCommand(RefreshPresetsAndPatternsClicked),
                isVisibleAction: ShouldShowCommonPtzMenu)); // Common
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.SendPresetContextMenuItem,
                false,
                MenuItemGroup.Ptz,
                new RelayCommand(OpenCameraCallUp),
                isVisibleAction: ShouldShowPhysicalPtzMenu));
            // The only PTZ item whose initial visibility is computed rather than false: it shows
            // when PTZ is available and the cell is in linked PTZ mode. Its command is disabled
            // under the same condition.
            menuItems.Add(new MenuItemModel(
                PhoenixStrings.LinkedPtzCenterOnCursorMenuItem,
                ShouldShowLinkedPtzCenterOnCursorMenu(),
                MenuItemGroup.Ptz,
                new RelayCommand(ExecuteLinkedPtzCenterOnCursor, CanExecuteLinkedPtzCenterOnCursor),
                isVisibleAction: ShouldShowLinkedPtzCenterOnCursorMenu)); // Common
        }

        private void BuildPixelSearchMenu(List<IMenuItemModel> menuItems)
        {
            // Captured here, so ShouldShowPixelSearchItem, which runs at every opening, uses the
            // value from the latest build and does not query the source again.
            _isPixelSearchPossible = _dataSource.IsPixelSearchEnabled;
            menuItems.Add(new PixelSearchMenuItemModel(PhoenixStrings.PixelSearchMenuHeader, ShouldShowPixelSearchItem(), MenuItemGroup.Core, PixelSearchCommand, ShouldShowPixelSearchItem));
        }

        private void BuildMappingMenu(List<IMenuItemModel> menuItems)
        {
            // Both mapping entries use GetAndUpdateMapContextMenuItemVisibility, so evaluating
            // either one also refreshes MappingContextMenuLoaded.
            menuItems.Add(new SeparatorMenuItemModel(MenuItemGroup.Mapping, GetAndUpdateMapContextMenuItemVisibility));
            // The message is built once per build from the source's ID and number. Clicking the
            // item sends this same instance.
            menuItems.Add(new MenuItemModel<CenterCameraOnMapMessage>(
                PhoenixStrings.CenterOnMap,
                false,
                MenuItemGroup.Mapping,
                new RelayCommand<CenterCameraOnMapMessage>(CellViewContextMenu_CenterOnMapClicked),
                new CenterCameraOnMapMessage(_dataSource.ID, _dataSource.Number.ToString()),
                isVisibleAction: GetAndUpdateMapContextMenuItemVisibility));
        }

        /// <summary>
        /// Sends a pause to the parent tab's sequence mode, trying a plain sequence tab first and
        /// then an alarm sequence tab. Any other mode, or a missing video cell, does nothing.
        /// </summary>
        private void PauseSequence()
        {
                var videoCellViewModelBase = _cellContextMenuHelper.VideoCellViewModel;
                if (videoCellViewModelBase == null)
                {
                    return;
                }
                var sequenceMode = videoCellViewModelBase.ParentTabViewModel.TabModeViewModel as SequenceTabModeViewModel;
                if (sequenceMode != null)
                {
                    sequenceMode.PauseSequenceCommand.Execute(null);
                    return;
                }
                var alarmSequenceMode = videoCellViewModelBase.ParentTabViewModel.TabModeViewModel as AlarmSequenceTabModeViewModel;

                alarmSequenceMode?.PauseSequenceCommand.Execute(null);
        }

        /// <summary>
        /// Same dispatch as PauseSequence, but it starts the sequence.
        /// </summary>
        private void StartSequence()
        {
            var videoCellViewModelBase = _cellContextMenuHelper.VideoCellViewModel;
            if (videoCellViewModelBase == null)
            {
                return;
            }
            var sequenceMode = videoCellViewModelBase.ParentTabViewModel.TabModeViewModel as SequenceTabModeViewModel;
            if (sequenceMode != null)
            {
                sequenceMode.StartSequenceCommand.Execute(null);
                return;
            }
            var alarmSequenceMode = videoCellViewModelBase.ParentTabViewModel.TabModeViewModel as AlarmSequenceTabModeViewModel;
            if (alarmSequenceMode != null)
            {
                alarmSequenceMode.StartSequenceCommand.Execute(null);
            }
        }

        public bool ShouldShowStartSequenceItem()
        {
            // Reads the tab through the helper's ParentTabViewModel, not through the video cell.
            // The result is true only for a sequence tab that is not playing.
            var sequenceModel = _cellContextMenuHelper.ParentTabViewModel.TabModeViewModel as SequenceTabModeViewModel;
            if (sequenceModel == null)
            {
                return false;
            }
            return !sequenceModel.IsPlaying;
        }

        public bool ShouldShowStopSequenceItem()
        {
            // True only for a sequence tab that is currently playing.
            var sequenceModel = _cellContextMenuHelper.ParentTabViewModel.TabModeViewModel as SequenceTabModeViewModel;
            if (sequenceModel == null)
            {
                return false;
            }
            return sequenceModel.IsPlaying;
        }

        /// <summary>
        /// Builds the relays menu
        /// </summary>
        private async Task BuildRelaysContextMenu(List<IMenuItemModel> menuItems)
        {
            // Added hidden before the query, so the relay entry exists in the list even when there
            // are no relays.
            var relaysMenuItem = new MenuItemModel(PhoenixStrings.RelaysMenuItem, false, MenuItemGroup.Relay);
            menuItems.Add(relaysMenuItem);

            // An exception here propagates to BuildContextMenu, which logs it and leaves the menu
            // unbuilt.
            var relays = await _haveRelays.GetRelays();
            
            if (!relays.Any())
            {
                relaysMenuItem.IsVisible = false;
                return;
            }

            relaysMenuItem.IsVisible = true;

            var subMenu = new List<RelayMenuItemModel>();
            // Only unnamed relays consume numbers, in the order they are visited. Example: relays
            // named "A", "" and "" get "A" and then RelayText formatted with 1 and with 2.
            var potentialRelayNumber = 1;
            foreach (var relay in relays)
            {
                var relayName = string.IsNullOrEmpty(relay.Name) ? string.Format(PhoenixStrings.RelayText, potentialRelayNumber++) : relay.Name;
                //activate
                var action = PhoenixStrings.ActivateRelayText;
                // Each relay yields two entries, one to activate and one to deactivate. The header
                // is the action text followed by the quoted relay name, and the action and name
                // are also passed separately for sorting.
                var relayMenuItem = new RelayMenuItemModel($"{action} \"{relayName}\"", MenuItemGroup.Relay, new AsyncDelegateCommand<ISerRelayOutput>(RelayActivate), relay, relayName, action);
                subMenu.Add(relayMenuItem);

                //deactivate
                action = PhoenixStrings.DeactivateRelayText;
                relayMenuItem = new RelayMenuItemModel($"{action} \"{relayName}\"", MenuItemGroup.Relay, new AsyncDelegateCommand<ISerRelayOutput>(RelayDeactivate), relay, relayName, action);
                subMenu.Add(relayMenuItem);
            }

            // Ties left by SortableRelayMenuItemComparer are broken by the action text in natural
            // string order.
            subMenu = subMenu.OrderBy(r => r, new SortableRelayMenuItemComparer()).ThenBy(r => r.SortCriteria.Action, new StringNaturalComparer()).ToList();

            foreach (var child in subMenu)
            {
                relaysMenuItem.AddSubMenuItem(child);
            }
        }

        /// <summary>
        /// Failures go to the helper's exception converter and do not propagate out of the command.
        /// </summary>
        private async Task RelayActivate(ISerRelayOutput relay)
        {
            try
            {
                await relay.ActivateRelayAsync();
            }
            catch (Exception e)
            {
                _cellContextMenuHelper.ExceptionCellNotificationConverter(e);
            }
        }

        /// <summary>
        /// Same handling as RelayActivate, for deactivation.
        /// </summary>
        private async Task RelayDeactivate(ISerRelayOutput relay)
        {
            try
            {
                await relay.DeactivateRelayAsync();
            }
            catch (Exception e)
            {
                _cellContextMenuHelper.ExceptionCellNotificationConverter(e);
            }
        }

        /// <summary>
        /// Acts only on Plus devices; other device types keep their state. A PTZ item with children
        /// has its children toggled and keeps its own state, while a leaf item is toggled directly.
        /// </summary>
        public void PTZContextMenuInPlayback(bool value)
        {
            //IF NOT IPLUS , do nothing
            if (_dataSource.DeviceInfo.DeviceType != StreamingDeviceType.Plus)
            {
                return;
            }
            var itemList = MenuItems.Where(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz));
            foreach (var item in itemList)
            {
                if (item.HasChildren)
                {
                    var childrenList = item.GetSubMenuItem();
                    foreach (var child in childrenList)
                    {
                        child.IsEnabled = value;
                    }

                }
                else
                {
                    item.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the PTZ submenus from the controller. It clears them, fetches presets and
        /// patterns concurrently, refills Presets (with the home suffix and an Add entry when
        /// permitted) and Patterns (with Stop, or a placeholder when there are none), then
        /// recomputes visibility. It is called on opening, after a refresh, after a preset is
        /// deleted and after a stream recovers.
        /// </summary>
        public async Task UpdatePtzContextMenu()
        {
            // A lazy query over MenuItems. Each foreach re-evaluates it against the collection's
            // contents at that moment.
            var ptzItems = MenuItems.Where(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz));

            //If the presets have already been loaded, clear the subMenuItems before adding the fresh items again
            foreach (var menu in ptzItems)
            {
                menu.RemoveAllSubMenuItems();
            }

            ISet<IPreset> cameraPresets = null;
            ISet<IPreset> cameraPatterns = null;
            // Both requests start before either is awaited.
            var presetsTask = _ptzAble.PtzController.PresetsAndPatterns.GetPtzPresets(true);
            var patternsTask = _ptzAble.PtzController.PresetsAndPatterns.GetPtzPatterns(false);
            try
            {
                await Task.WhenAll(presetsTask, patternsTask);
            }
            catch (SerenityException exception)
            {
                // A SerenityException from either task is logged, and the method continues with
                // whichever task succeeded.
                Log.Error("Could not get presets or patterns. A SerenityException occurred.", exception);
            }
            catch (Exception exception)
            {
                // Any other exception is rethrown after logging, which leaves the PTZ submenus
                // cleared.
                Log.DebugException(exception);
                throw;
            }

            // Result is read after WhenAll, and only from a task that completed successfully, so a
            // failed or null result is handled quietly.
            if (presetsTask.Status == TaskStatus.RanToCompletion && presetsTask.Result != null)
            {
                // Sorted with PresetComparer, so First() below returns the first preset in that
                // order.
                cameraPresets = new SortedSet<IPreset>(presetsTask.Result, new PresetComparer());
            }

            if (patternsTask.Status == TaskStatus.RanToCompletion && patternsTask.Result != null)
            {
                cameraPatterns = new SortedSet<IPreset>(patternsTask.Result, new PresetComparer());
            }

            //Set up the Home preset
            if (cameraPresets != null && cameraPresets.Any())
            {
                // Found by header text and cast to the typed interface. If it is not found or the
                // cast fails, isFirst stays false and no preset gets the home suffix.
                var homeMenuItem = MenuItems.FirstOrDefault(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz) && x.Header.Equals(PhoenixStrings.HomePresetMenuItem)) as IMenuItemModel<IPreset>;
                var isFirst = false;
                if (homeMenuItem != null)
                {
                    homeMenuItem.CommandParameter = cameraPresets.First();
                    isFirst = true;
                }

                var presetSubMenuItems = MenuItems.FirstOrDefault(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz) && x.Header.Equals(PhoenixStrings.PresetsMenuItem));
                foreach (var preset in cameraPresets)
                {

                    //Add ( home ) to the first preset
                    var name = GetPresetText(preset);
                    // Example: sorted presets P1 and P2, with Home present, give "P1
                    // (NewPresetHomeHeaderItem)" and "P2". Each entry carries trigger, delete and
                    // reposition commands, plus the preset's own CanDelete and CanReposition
                    // flags.
                    var presetMenuItem = new PresetMenuItemModel(isFirst ? name + " (" + PhoenixStrings.NewPresetHomeHeaderItem + ")" : name, false, MenuItemGroup.Ptz, new AsyncDelegateCommand<IPreset>(PresetOrPatternClicked), preset, new RelayCommand<IPreset>(CellViewContextMenu_PresetDelete), preset.CanDelete, new RelayCommand<IPreset>(CellViewContextMenu_RepositionPreset), preset.CanReposition);
                    presetSubMenuItems?.AddSubMenuItem(presetMenuItem);

                    isFirst = false;
                }
            }

            // Either the digital or the regular add-preset permission enables the Add entry. The
            // regular one is queried only when the digital one is false.
            var hasAddPresets = await _ptzAble.PtzController.PresetsAndPatterns.HasAddDigitalPresetPermission();
            if (!hasAddPresets)
            {
                hasAddPresets = await _ptzAble.PtzController.PresetsAndPatterns.HasAddPresetPermission();
            }
            if (hasAddPresets)
            {
                // The separator goes between existing entries and Add only when the submenu
                // already has children, so a submenu with no presets shows Add alone.
                var presetSubMenuItems = MenuItems.FirstOrDefault(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz) && x.Header.Equals(PhoenixStrings.PresetsMenuItem));
                // add separator item here
                if (presetSubMenuItems != null && presetSubMenuItems.HasChildren)
                {
                    presetSubMenuItems.AddSubMenuItem(new SeparatorMenuItemModel(MenuItemGroup.Ptz));
                }
                // PTZ sources add presets by index through AddPresetViaIndex; other sources call
                // AddPreset without an index.
                var addPresetItem = new MenuItemModel(
                    PhoenixStrings.AddPresetText,
                    false,
                    MenuItemGroup.Ptz,
                    _dataSource.IsPTZ ? new RelayCommand(() => { AddPresetViaIndex(); }) : new RelayCommand(() => { AddPreset(); }));
                
                presetSubMenuItems?.AddSubMenuItem(addPresetItem);
            }
            var patternMenuItem = MenuItems.FirstOrDefault(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz) && x.Header.Equals(PhoenixStrings.PatternMenuItem));
            if (cameraPatterns != null && cameraPatterns.Any())
            {
                // Stop first asks the controller to halt patterns, and falls back to a general
                // Stop only when that call returns false.
                var stopPatternItem = new MenuItemModel(PhoenixStrings.PatternStopMenuItem, false, MenuItemGroup.Ptz, new AsyncDelegateCommand(async () => {
                    if (!await _ptzAble.PtzController.PresetsAndPatterns.HaltPatterns())
                    {
                        await _ptzAble.PtzController.Stop();
                    }
                }));
                //add stop pattern menu item
                patternMenuItem?.AddSubMenuItem(stopPatternItem);

                //add separator
                patternMenuItem?.AddSubMenuItem(new SeparatorMenuItemModel(MenuItemGroup.Ptz));

                foreach (var pattern in cameraPatterns)
                {
                    var menuItem = new MenuItemModel<IPreset>(GetPresetText(pattern), false, MenuItemGroup.Ptz, new AsyncDelegateCommand<IPreset>(PresetOrPatternClicked), pattern);
                    patternMenuItem?.AddSubMenuItem(menuItem);
                }
            }
            else
            {
                // When no patterns are returned, or the fetch failed, the Patterns submenu holds a
                // single placeholder.
                var patternsNoneItem = new NoneMenuItemModel(PhoenixStrings.NoPatternsText, MenuItemGroup.Ptz);
                patternMenuItem?.AddSubMenuItem(patternsNoneItem);
            }

            // Runs after all submenus are filled. ShowPtzContextMenu runs UpdateCollection on each
            // item again.
            foreach (var ptzItem in ptzItems)
            {
                await ptzItem.UpdateCollection();
            }

            await ShowPtzContextMenu();

            // While pixel search is enabled, the PTZ entries are hidden outright. Otherwise they
            // stay visible and, on Plus devices, are disabled during playback.
            if (_cellContextMenuHelper.VideoCellViewModel?.PixelSearchViewModel.IsEnabled == true)
            {
                HidePtzContextMenu();
            }
            else
            {
                PTZContextMenuInPlayback(!_cellPlaybackHelper.IsPlaybackMode());
            }
        }

        /// <summary>
        /// Hides every entry in the PTZ group, separators included. The next ShowPtzContextMenu
        /// recomputes them.
        /// </summary>
        public void HidePtzContextMenu()
        {
            var ptzItems = MenuItems.Where(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz));
            foreach (var ptzItem in ptzItems)
            {
                ptzItem.IsVisible = false;
            }
        }

        /// <summary>
        /// Sets PTZ visibility in stages, each able to override the one before. First come the
        /// predicates of items that have a command or children. Then Home and Send Preset follow
        /// whether any PresetMenuItemModel exists, and Refresh follows the controller's
        /// availability. Separators come last.
        /// </summary>
        public async Task ShowPtzContextMenu()
        {
            // ToList takes one snapshot of the group, so every stage below sees the same items.
            var menuItems = MenuItems.Where(x => x.MenuItemGroup.Equals(MenuItemGroup.Ptz)).ToList();
            if (menuItems == null)
            {
                throw new ArgumentNullException("The Ptz menu item was not found.");
            }
            foreach (var menuItem in menuItems)
            {
                await menuItem.UpdateCollection();

                // Items with neither a command nor children keep their current visibility.
                // Example: Presets with no presets and no add permission stays hidden.
                if (menuItem.MenuItemCommand != null || menuItem.HasChildren)
                {
                    if (!(menuItem is SeparatorMenuItemModel))
                    {
                        //If the predicate is not set, default to visible
                        menuItem.IsVisible = menuItem.GetIsVisible?.Invoke() ?? true;
                    }
                }
            }

            // Example: a Presets submenu holding only the Add entry has children, but none of type
            // PresetMenuItemModel, so Home and Send Preset are hidden.
            var hasPreset = menuItems.Any(x => x.Header.Equals(PhoenixStrings.PresetsMenuItem) && x.HasChildren && x.HasChildrenOfType<PresetMenuItemModel>());
            var homeMenuitem = menuItems.FirstOrDefault(x => x.Header.Equals(PhoenixStrings.HomePresetMenuItem));
            if (homeMenuitem != null)
            {
                homeMenuitem.IsVisible = hasPreset;
            }
            // Send Preset is looked up across all of MenuItems by header, not only within the PTZ
            // snapshot.
            var sendPreset = MenuItems.FirstOrDefault(x => x.Header.Equals(PhoenixStrings.SendPresetContextMenuItem));
            if (sendPreset != null)
            {
                sendPreset.IsVisible = hasPreset;
            }

            var refreshPresetsAndPatterns = menuItems.First(x => x.Header.Equals(PhoenixStrings.RefreshPatternsAndPresetsText));
            // Queried each time the group is shown, so Refresh follows the controller's current
            // state.
            var isAvailable = await _ptzAble.PtzController.PresetsAndPatterns.IsRefreshPresetsAndPatternsAvailable();
            if (refreshPresetsAndPatterns != null)
            {
                refreshPresetsAndPatterns.IsVisible = isAvailable;
            }

            // If no non-separator PTZ item is visible, the separators are hidden too, so no lone
            // separator is left.
            var anyVisible = menuItems.Any(x => x.IsVisible && !(x is SeparatorMenuItemModel));
            foreach (var separator in menuItems.Where(x => x is SeparatorMenuItemModel))
            {
                separator.IsVisible = anyVisible;
            }
        }

        /// <summary>
        /// Turns off the controller's stop-on-exit before triggering, whereas delete and reposition
        /// turn it on.
        /// </summary>
        private async Task PresetOrPatternClicked(IPreset preset)
        {
            try
            {
                _ptzAble.PtzController.ShouldSendStopOnExit = false;
                await preset.Trigger();
            }
            catch (Exception exception)
            {
                // Handles exception in ViewModel
                _cellContextMenuHelper.ExceptionCellNotificationConverter(exception);
            }
        }

        /// <summary>
        /// Asks the controller to refresh, then rebuilds the PTZ submenus only if the controller's
        /// Initialize returns true. Errors are logged at debug level.
        /// </summary>
        private async Task RefreshPresetsAndPatternsClicked()
        {
            try
            {
                await _ptzAble.PtzController.PresetsAndPatterns.RefreshPresetsAndPatterns();
                if (await _ptzAble.PtzController.Initialize())
                {
                    await UpdatePtzContextMenu();
                }
                else
                {
                    Log.Debug("_ptzController was not a PhysicalPtzController");
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
        }

        private void AddPresetViaIndex()
        {
            AddPreset(true);
        }

        private void AddPreset(bool addViaIndex = false)
        {
            // The add-preset window receives this view model, the controller and the index flag.
            var viewModel = new AddPresetWindowViewModel(_ptzAble.PtzController, _globalWindowManager, this, addViaIndex);
            _globalWindowManager.ShowAddPresetWindow(viewModel);
        }

        /// <summary>
        /// Runs after the user confirms. On success the PTZ submenus are rebuilt; on a false result
        /// an error dialog names the preset by its description, or by its name when there is none.
        /// </summary>
        private async Task PresetDelete(IPreset preset)
        {
            try
            {
                _ptzAble.PtzController.ShouldSendStopOnExit = true;
                if (await preset.Delete())
                {
                    Log.DebugFormat1("delete preset {0}", preset.Name);
                    await UpdatePtzContextMenu();
                }
                else
                {
                    Log.DebugFormat1("Did NOT delete preset {0}", preset.Name);
                    var dialog = new ErrorDialogViewModel(PhoenixStrings.PresetDeleteErrorTitle,
                        string.Format(PhoenixStrings.PresetDeleteErrorText, GetPresetText(preset)), null, 300);
                    _globalWindowManager.ShowErrorDialog(dialog);
                }
            }
            catch (Exception exception)
            {
                Log.DebugFormat1("Got exception, Did NOT delete preset {0}", preset.Name);
                // Logging done in ExCellNotificationConverter
                _cellContextMenuHelper.ExceptionCellNotificationConverter(exception);
            }
        }

        /// <summary>
        /// Shows a confirmation whose Delete button runs PresetDelete; Cancel has no command. The
        /// try only guards building and showing the dialog, and PresetDelete has its own handling.
        /// </summary>
        private void CellViewContextMenu_PresetDelete(IPreset preset)
        {
            try
            {
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.PresetDeleteConfirmationTitle,
                            string.Format(PhoenixStrings.PresetDeleteConfirmationText, GetPresetText(preset)),
                            new[]
                            {
                                new DialogButtonModel(PhoenixStrings.DeleteButtonText,
                                    new StrongActionRelayCommand(async () => { await PresetDelete(preset); }), null),
                                new DialogButtonCancel(PhoenixStrings.CancelButton,
                                    null, null),
                            }));
            }
            catch (Exception exception)
            {
                // Handles exception in ViewModel
                _cellContextMenuHelper.ExceptionCellNotificationConverter(exception);
            }
        }

        /// <summary>
        /// Unlike delete, success only logs and does not rebuild the submenus.
        /// </summary>
        private async Task RepositionPreset(IPreset preset)
        {
            try
            {
                _ptzAble.PtzController.ShouldSendStopOnExit = true;
                if (await preset.Reposition())
                {
                    Log.DebugFormat1("reposition preset {0}", preset.Name);
                }
                else
                {
                    Log.DebugFormat1("Did NOT reposition preset {0}", preset.Name);
                    var dialog = new ErrorDialogViewModel(PhoenixStrings.RepositionPresetErrorTitle,
                        string.Format(PhoenixStrings.RepositionPresetErrorText, GetPresetText(preset)), null, 300);
                    _globalWindowManager.ShowErrorDialog(dialog);
                }
            }
            catch (Exception exception)
            {
                Log.DebugFormat1("Got exception, Did NOT reposition preset {0}", preset.Name);
                // Logging done in ExCellNotificationConverter
                _cellContextMenuHelper.ExceptionCellNotificationConverter(exception);
            }
        }

        /// <summary>
        /// Confirmation for repositioning. Its OK button runs RepositionPreset.
        /// </summary>
        private void CellViewContextMenu_RepositionPreset(IPreset preset)
        {
            try
            {
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.RepositionPresetConfirmationTitle,
                            string.Format(PhoenixStrings.RepositionPresetConfirmationText, GetPresetText(preset)),
                            new[]
                            {
                                new DialogButtonModel(PhoenixStrings.OkButton,
                                    new StrongActionRelayCommand(async () => { await RepositionPreset(preset); }), null),
                                new DialogButtonCancel(PhoenixStrings.CancelButton,
                                    null, null),
                            }));
            }
            catch (Exception exception)
            {
                // Handles exception in ViewModel
                _cellContextMenuHelper.ExceptionCellNotificationConverter(exception);
            }
        }

        /// <summary>
        /// Gets the text for presets and patterns
        /// </summary>
        /// <param name="preset">The IPreset.</param>
        /// <returns>The text for the preset.</returns>
        private string GetPresetText(IPreset preset)
        {
            // Example: Description "Lobby" with Name "1" gives "Lobby"; an empty or null
            // description gives "1".
            if (!string.IsNullOrEmpty(preset.Description))
            {
                return preset.Description;
            }
            return preset.Name;
        }

        /// <summary>
        /// Shows an error dialog when there are no UI or monitor devices to send to. Otherwise it
        /// sends this source, with the cell's playback state, to the active tab's saved-view
        /// launcher. Being async void, it catches and logs its own exceptions.
        /// </summary>
        private async void CellViewContextMenu_SendCellClicked()
        {
            try
            {
                if (!(await _securityManager.Repository.Devices.GetUiAndMonitorDevicesAsync()).Any())
                {
                    var dialog = new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, PhoenixStrings.NoDestinationsFound, null, 500);
                    _globalWindowManager.ShowErrorDialog(dialog);
                    return;
                }

                // Read before dispatching, so the launcher receives the playback state as it was
                // at the click.
                var playbackState = _cellContextMenuHelper.GetPlaybackState();
                //Causes other threads to acces the collection and crashes. Make sure its used within a dispatch only from the main thread.
                _dispatcher.Dispatch(() =>
                {
                    _sendToHelper.SendDataSourceToSavedViewLauncher(_dataSource, SavedViewLauncherPosition.ACTIVE_TAB, playbackState);
                });
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
        }

        private void CellViewContextMenu_ManageTagsClicked()
        {
            ViewModelLocator.Container.Resolve<ConnectionLostDialogViewModel>();
            // Opens the tags window for this single data source, using the folder tags view model
            // resolved from the locator's container.
            var tagsVm = ViewModelLocator.Container.Resolve<FolderTagsViewModel>();
            
            var dataSources = new List<ISerDataSource>();

            dataSources.Add(_dataSource);
            var tagsWindowViewModel = new TagsWindowViewModel(dataSources, _securityManager, _globalWindowManager,
                tagsVm);

            _globalWindowManager.ShowTagsWindow(tagsWindowViewModel);
        }

        private void CellViewContextMenu_OpenCameraConfigInBrowser()
        {
            try
            {
                // A source without an IP does nothing.
                if (_dataSource.IP != null)
                {
                    Process.Start($"http://{( _dataSource.IP.IsIPv6() ? $"[{_dataSource.IP}]" : _dataSource.IP)}");
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
        }

        /// <summary>
        /// Skipped without a data source. CanOpenVxToolbox also requires the manager to report that
        /// the app exists.
        /// </summary>
        private async void ExecuteOpenVxToolbox()
        {
            if(_dataSource != null)
            {
               await _drareDorManager.Open(_dataSource);
            }
        }

        private void CellViewContextMenu_EditSourceClicked()
        {
            try
            {
                // Rechecks CanEdit at click time instead of using the flag captured in Initialize.
                if (_dataSource != null && _dataSource.CanEdit)
                {
                    _globalWindowManager.ShowEditDataSourceDialog(new OccDataSourceModel(_dataSource), true);
                }
                else
                {
                    Log.Debug("DataSource Edit Link is missing.");
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
        }

        /// <summary>
        /// Broadcasts the message built in BuildMappingMenu through the MvvmLight default
        /// messenger.
        /// </summary>
        private void CellViewContextMenu_CenterOnMapClicked(CenterCameraOnMapMessage message)
        {
            try
            {
                // in try for any internal exceptions in mac
                Messenger.Default.Send(message);
            }
            catch (Exception exception)
            {
                // Handles exception in ViewModel
                Log.DebugException(exception);
            }
        }

        /// <summary>
        /// A visibility predicate with a side effect: each call also stores the workspace's
        /// map-loaded state for MappingContextMenuLoaded.
        /// </summary>
        private bool GetAndUpdateMapContextMenuItemVisibility()
        {
            _mappingContextMenuLoaded = _workspaceManager.IsMapLoaded;
            return _workspaceManager.IsMapLoaded;
        }

        private void ExecuteRotateCommand(VideoRotation rotation)
        {
            // Receives the rotation carried by the clicked rotate submenu item.
            _cellContextMenuHelper.SetRotate(rotation);
        }

        /// <summary>
        /// Each overlay command flips a flag on the helper, so a second click undoes the first.
        /// </summary>
        private void ExecuteSimpleMotionOverlayCommand()
        {
            _cellContextMenuHelper.ShowSimpleMotionOverlay = !_cellContextMenuHelper.ShowSimpleMotionOverlay;
        }

        private void ExecuteAnalyticsOverlayCommand()
        {
            _cellContextMenuHelper.ShowAnalyticsDrawingDataOverlay = !_cellContextMenuHelper.ShowAnalyticsDrawingDataOverlay;
        }

        private void ExecuteLatencyMeasurementModeCommand()
        {
            _cellContextMenuHelper.ShowLatencyMeasurementTool = !_cellContextMenuHelper.ShowLatencyMeasurementTool;
        }

        private void ExecuteVideoStatsCommand()
        {
            _cellContextMenuHelper.ShowVideoStatsOverlay = !_cellContextMenuHelper.ShowVideoStatsOverlay;
            // After flipping the stats flag, asks the video cell to update its refresh rate.
            _cellContextMenuHelper.VideoCellViewModel.UpdateRefreshRate();
        }

        /// <summary>
        /// Marks the event handled while the pixel search grid is visible. The build and visibility
        /// refresh below still run in that case.
        /// </summary>
        private async Task ExecuteCellViewContextMenuOpeningCommand(RoutedEventArgs obj)
        {
            var videoVm = _cellContextMenuHelper.VideoCellViewModel;

            // pixel search and context menu do not like each other
            if (videoVm?.PixelSearchViewModel.IsGridVisible == true)
            {
                obj.Handled = true;
            }

            if (!_isMenuBuilt)
            {
                // The chain runs only when no menu is built: build, then fill the PTZ submenus,
                // then apply the current stream error. Each step is awaited before the next starts.
                await BuildContextMenu();
                try
                {
                    await UpdatePtzContextMenu();
                }
                catch (Exception exception)
                {
                    Log.DebugException(exception);
                }
                // Applied only when the stream is already non-functional. OnStreamError ignored
                // any such error while the menu was unbuilt, so this brings a fresh menu in line
                // with it.
                if (videoVm != null && videoVm.StreamErrorMessage.StreamError.IsStreamNonFunctional())
                {
                    await OnStreamError(videoVm.StreamErrorMessage.StreamError);
                }
            }
            //Checking context menu items
            lock (MenuItems.SynchronizeRoot)
            {
                // Each item re-evaluates its own visibility while the collection lock is held.
                foreach (var child in MenuItems)
                {
                    child.UpdateVisibility();

                }
            }
        }

        /// <summary>
        /// An empty menu returns early and leaves CellContextMenuOpen unchanged.
        /// </summary>
        private void ExecuteCellViewContextMenuOpenedCommand(RoutedEventArgs e)
        {
            var contextMenu = e.Source as System.Windows.Controls.ContextMenu;
            if (contextMenu?.Items.Count == 0)
            {
                return;
            }

            (contextMenu.Parent as System.Windows.Controls.Primitives.Popup).PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.None;

            _cellContextMenuOpen = true;

            // The cursor is captured relative to the PTZ element only when _ptzAble exposes one
            // that is an input element. Linked PTZ centring later uses this point.
            var element = _ptzAble as IHaveElement;
            if (element?.Element is IInputElement)
            {
                _cellContextMenuPoint = Mouse.GetPosition(element.Element as IInputElement);
            }
            else
            {
                _cellContextMenuPoint = null;
            }

            // Only opening raises a change notification; closing updates the field without one.
            NotifyPropertyChanged(nameof(CellContextMenuOpen));
        }

        private void ExecuteCellViewContextMenuClosedCommand(RoutedEventArgs e)
        {
            // Also stamps the close time behind LastPtzContextMenuClose.
            _cellContextMenuOpen = false;
            _lastPtzContextMenuClose = DateTime.Now;
        }

        private async Task OnStreamError(StreamError streamError)
        {
            // Errors are ignored until a build finishes. The opening command applies a pending
            // error right after building.
            if (!_isMenuBuilt)
            {
                return;
            }
            if (streamError.IsStreamNonFunctional())
            {
                // Hides everything outside the Static group, which leaves only the camera-config
                // entry from this build.
                ToggleItemsVisibility(false, x => x.MenuItemGroup != MenuItemGroup.Static);
            }
            else
            {
                // A stream that works again gets the whole menu rebuilt, because the
                // non-functional branch hid every item outside the Static group. The inner lambda's task
                // is not awaited here.
                await BuildContextMenu().ContinueWith(async t => { await UpdatePtzContextMenu(); });
            }
        }

        private void OpenCameraCallUp()
        {
            // Opens the helper's call-up dialog in preset-trigger mode.
            _cellContextMenuHelper.ShowCellCallUpDialog(CallUpDialogMode.TriggerPreset);
        }

        private bool CanOpenVxToolbox()
        {
            return _dataSource != null && _drareDorManager.AppExists; 
        }

        private bool CanExecutePixelSearch()
        {
            // CanExecute reads the source directly, whereas the item's visibility uses the value
            // captured at build time.
            return _dataSource.IsPixelSearchEnabled;
        }

        private void ExecutePixelSearch()
        {
            // Gives the pixel search view model the cell's parent window before enabling it.
            // Without a pixel search view model nothing happens.
            var videoVm = _cellContextMenuHelper.VideoCellViewModel;
            var pixelSearchViewModel = videoVm?.PixelSearchViewModel;

            if (pixelSearchViewModel != null)
            {
                var parentWindow = videoVm?.ParentDetail?.ParentWindow;
                pixelSearchViewModel.ParentWindow = parentWindow;
                pixelSearchViewModel.IsEnabled = true;
            }
        }

        private bool ShouldShowRotateMenu()
        {
            return !_cellContextMenuHelper.IsImmersive && !_cellContextMenuHelper.IsPixelSearchEnabled; // Not IsImnmersive, and not pixel search
        }

        private bool ShouldShowAnalyticsOverlayMenuItem()
        {
            return !_cellContextMenuHelper.IsImmersive; // Not IsImmersive
        }

        private bool ShouldShowLatencyMeasurementToolMenu()
        {
            // Also used as the latency item's visibility predicate on each opening.
            return _workspaceManager.CurrentUser.HasAdministratorRole && !_cellContextMenuHelper.IsImmersive; // Is administrator, and not immersive
        }

        private bool ShouldShowCommonPtzMenu()
        {
            // Immersive sources pass this check but fail ShouldShowPhysicalPtzMenu, so they get
            // the common entries but not Patterns.
            return (_dataSource.IsPTZ || _dataSource.DeviceInfo.IsImmersive) && !_cellContextMenuHelper.IsPixelSearchEnabled; // Is PTZ or DataSource.DeviceInfo.IsImmersive, and not pixel search
        }

        private bool ShouldShowPhysicalPtzMenu()
        {
            return _dataSource.IsPTZ && !_cellContextMenuHelper.IsPixelSearchEnabled; // Is PTZ, and not Pixel Search
        }

        private bool ShouldShowPixelSearchItem()
        {
            // Example: a pixel-search-capable source in a Map tab, or in a sync group, gets no
            // pixel search item.
            if (!_isPixelSearchPossible 
                || _cellContextMenuHelper.ParentTabType == TabType.Map
                || _cellContextMenuHelper.IsInSyncGroup) // Pixel search enabled, not in syncGroup, not in map workspace
            {
                return false; 
            }
            return true;
        }

        private void ToggleItemsVisibility(bool isVisible, Func<IMenuItemModel, bool> predicate)
        {
            // Applies one visibility value to every item matching the predicate, while holding the
            // collection lock.
            lock (_menuItems.SynchronizeRoot)
            {
                foreach (var menuItem in MenuItems.Where(predicate))
                {
                    menuItem.IsVisible = isVisible;
                }
            }
        }

        private bool ShouldShowLinkedPtzCenterOnCursorMenu()
        {
            return _ptzAble.IsPtzAvailable && _ptzAble.IsInLinkedPtzMode;
        }

        private bool CanExecuteLinkedPtzCenterOnCursor()
        {
            // Command availability mirrors the visibility predicate.
            return ShouldShowLinkedPtzCenterOnCursorMenu();
        }

        private void ExecuteLinkedPtzCenterOnCursor()
        {
            // Centres the linked cameras on the point captured when the menu opened. Without a
            // captured point the click does nothing.
            if (_cellContextMenuPoint.HasValue)
            {
                _ptzAble.CenterLinkedPtzCameras(_cellContextMenuPoint.Value);
            }
        }
    }
}
