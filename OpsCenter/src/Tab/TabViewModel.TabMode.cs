/*
 * Handles switching a tab's mode, swapping one cell view model for another, and the bookkeeping
 * when a cell is maximized. A mode switch can create the first mode outright. It can also divert a
 * collaboration mode on a non-global tab into a save-as flow. Otherwise it looks for video cells
 * and plugins that conflict with the new mode, asks the user to confirm, and closes plugins
 * through the shutdown manager before setting the mode and disconnecting cells. Loading a cell
 * unloads the old cell, then loads the new one on the dispatcher and carries over the old cell's
 * maximized state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.CommandWpf;
using Newtonsoft.Json;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.PluginHost;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    using StateRequestIdMap = ConcurrentDictionary<Tuple<Type, Guid>, List<ProtocolPacketContext>>;

    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        /// <summary>
		/// When tab mode change is requested, this is the orchestrator method. We take stock of the event and see if we can
		/// change tab mode directly (doChange = true). If there is a conflict (cell alarm streams and other plugins running),
		/// we close open plugins and then change tab mode.
		/// </summary>
        private async void ExecuteChangeTabModeCommand(Type modelType)
        {
            // Both the type and the instance are captured before any change; the instance is
            // compared at the end to tell whether the mode object was replaced.
            var existingModelType = TabDefinition?.TabMode?.GetType();
            var existingTabMode = TabDefinition?.TabMode;
            if (modelType != null)
            {
                // A tab without a mode gets an instance of the requested type directly, with no
                // conflict checks; a type not deriving from TabModeModel leaves the mode null
                // because of the as cast.
                if (TabDefinition.TabMode == null)
                    TabDefinition.TabMode = Activator.CreateInstance(modelType) as TabModeModel;
                else if (modelType != existingModelType)
                {
                    // A collaboration mode on a tab whose scope is not Global is not applied here;
                    // the save-as window model is built for that type and handed to OnTabSaveAs
                    // instead.
                    if (modelType == typeof(CollabTabModeModel) && TabDefinition.TabScope != TabScope.Global)
                    {
                        var newViewModel = await GetTabSaveAsWindowViewModel(true, modelType);
                        OnTabSaveAs(newViewModel);
                    }
                    else
                    {
                        // doChange starts true and is cleared by each conflict found below; only a
                        // confirmed dialog, plus a successful shutdown when plugins are involved,
                        // sets it back.
                        var doChange = true;

                        var fromCellAlarmStreams = false;
                        var hadAlarmCells = false;
                        var alarmString = string.Empty;
                        if (modelType == typeof(AlarmSequenceTabModeModel))
                        {
                            // Any VideoCellViewModel counts, whatever its alarm state, so one
                            // video cell is enough to require confirmation before switching to
                            // alarm sequence mode.
                            hadAlarmCells = CellViewModels.OfType<VideoCellViewModel>().ToList().Any();
                            if (hadAlarmCells)
                            {
                                doChange = false;
                                alarmString = PhoenixStrings.TabModeChangeCellsWillBeDisconnectedMsg;
                            }
                        }

                        // fromCellAlarmStreams is set only by this plugin conflict and later
                        // selects the shutdown path. An existing cell message keeps precedence in
                        // the dialog, but plugins are still closed on confirmation. For example,
                        // switching to alarm sequence with two video cells and one open plugin
                        // shows the cell message, then requests plugin shutdown.
                        if (_pluginFinder != null && !TabModeModel.PluginsAllowed(modelType) && await _pluginFinder.AnyPlugins(this))
                        {
                            doChange = false;
                            fromCellAlarmStreams = true;
                            if (string.IsNullOrEmpty(alarmString))
                                alarmString = PhoenixStrings.TabModeChangePluginsWillBeClosedMsg;
                        }

                        if (!string.IsNullOrEmpty(alarmString))
                        {
                            var confirmDialog = new ConfirmationDialogViewModel(PhoenixStrings.TabModeChangeConfirmationTitle, alarmString, new DialogButtonCancel(), new DialogButtonDefault());
                            var dialogResult = _globalWindowManager.ShowConfirmationDialog(confirmDialog);
                            // A null result or false leaves doChange false, so the mode stays as
                            // it was.
                            if (dialogResult.HasValue && dialogResult.Value)
                            {
                                if (fromCellAlarmStreams)
                                {
                                    // The callback sets doChange only on success; a failed
                                    // shutdown is logged and the mode is left unchanged.
                                    await _shutdownManager.RequestClose<TabViewModel>(this, success =>
                                    {
                                        if (success)
                                            doChange = true;
                                        else
                                            Log.Error("Tab mode changed aborted because plugins failed to shutdown.");
                                    }, false);
                                }
                                else
                                {
                                    doChange = true;
                                }
                            }
                        }

                        if (doChange)
                        {
                            await TabDefinition.SetTabModeAsync(modelType);

                            // After the mode is set, non-alarm video cells are disconnected one by
                            // one; if every video cell is an alarm cell, or there are none,
                            // DisconnectAll is used instead.
                            if ((hadAlarmCells || modelType == typeof(AlarmSequenceTabModeModel)) && doChange)
                            {
                                var videoCells = CellViewModels.OfType<VideoCellViewModel>().ToList();
                                if (videoCells.Any(v => !v.IsAlarm))
                                {
                                    foreach (var videoCell in videoCells.Where(v => !v.IsAlarm).ToList())
                                        videoCell.DisconnectCommand.Execute(null);
                                }
                                else
                                {
                                    await DisconnectAll();
                                }
                            }
                        }
                    }

                    // Runs on every branch for a differing type, including declined changes and
                    // the save-as path, so the mode view model holds whatever mode the definition
                    // now has.
                    if (TabModeViewModel != null)
                        TabModeViewModel.TabMode = TabDefinition.TabMode;
                }
            }

            // When the TabMode reference is still the one captured at entry (null type, same type,
            // declined or aborted change), the definition's mode is synchronized to the view
            // again.
            if (existingTabMode == TabDefinition?.TabMode)
                TabDefinition.SyncTabModeToView();

            // The dirty check runs whichever path was taken.
            CheckIsDirty();
        }

        /// <summary>
        /// Method to unload old cell and loads new cell
        /// </summary>
        /// <param name="oldCell">oldCell</param>
        /// <param name="newCell">newCell</param>
        /// <param name="unloadOldCell">unloadOldCell</param>
        /// <param name="cleanupOldCell">cleanupOldCell</param>
        /// <param name="sendCollabTabNotification">sendCollabTabNotification</param>
        protected async Task LoadCellViewModel(CellViewModelBase oldCell, CellViewModelBase newCell, bool unloadOldCell, bool cleanupOldCell, bool sendCollabTabNotification = false)
        {
            //Store maximized flag
            bool isOldCellMaximized = false;
            // oldCell may be null only when unloadOldCell and cleanupOldCell are both false, since
            // both of those steps dereference it.
            if (oldCell != null)
            {
                isOldCellMaximized = oldCell.IsMaximizedCellActivated;
            }

            //Unloading the old cell
            if (unloadOldCell)
                await oldCell.UnloadCellContentAsync(true);

            if (cleanupOldCell)
                oldCell.Cleanup();

            // The remaining steps run through the dispatcher at Input priority, after the old cell
            // has been unloaded and cleaned up.
            await Dispatcher.InvokeAsync(async () =>
            {
                // Listeners are told the new cell is maximized before its content loads.
                if (isOldCellMaximized)
                    OnMaximizedCellChangedEventReceived(newCell);

                await newCell.LoadCellContentAsync();

                // While the tab itself is changing, the dirty check is skipped here.
                if (!_isTabChanging)
                    CheckIsDirty();

                _cellSwapManager.RunSwapRequest(newCell);

                AdjustSyncPlaybackBarVisibility();

                // Together with the next check, the maximize command is run whenever the new
                // cell's flag differs from the old cell's, in either direction.
                if (isOldCellMaximized && !newCell.IsMaximizedCellActivated)
                    newCell.MaximizeCellCommand.Execute(null);

                if (!isOldCellMaximized && newCell.IsMaximizedCellActivated)
                    newCell.MaximizeCellCommand.Execute(null);

                newCell.CellLocationChanged(CurrentLayout);

                // The collaboration notification is sent last, after layout position and maximized
                // state are settled.
                if (sendCollabTabNotification)
                    ProcessSendCollabTabNotification();

            }, System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>The maximized cell that the last maximized-mode change handed over.</summary>
        private CellViewModelBase _maximizedCell;

        /// <summary>Tells the listeners which cell is maximized now (how it is shown is the listeners' view of the cell).</summary>
        private void OnMaximizedCellChangedEventReceived(CellViewModelBase maximizedCellViewModel, bool saveAndRestore, bool showFullScreen)
        {
            // saveAndRestore and showFullScreen are not used; only the cell is passed on.
            OnMaximizedCellChangedEventReceived(maximizedCellViewModel);
        }

        /// <summary>
        /// Cell maximized command Execution
        /// </summary>
        /// <param name="newMaximizedModel">newMaximizedModel</param>
        private void ExecuteCellMaximizedModeEventReceived(CellMaximizedModel newMaximizedModel)
        {
            // Every video cell other than the new maximized one loses its flag, so only that cell
            // can still carry it.
            var videoCells = CellViewModels.OfType<VideoCellViewModelBase>().Where(cellVm => cellVm != newMaximizedModel.MaximizedCellViewModel).ToList();
            foreach (var videoCell in videoCells)
            {
                videoCell.IsMaximizedCellActivated = false;
            }

            OnMaximizedCellChangedEventReceived(newMaximizedModel.MaximizedCellViewModel, newMaximizedModel.SaveAndRestore, newMaximizedModel.ShowFullScreen);

            // Taken from the model's own field, not from MaximizedCellViewModel.
            _maximizedCell = newMaximizedModel._maximizedCell;

            // Cleanup comes last, after every value needed has been read from the model.
            newMaximizedModel.Cleanup();
        }
        
    }
}
