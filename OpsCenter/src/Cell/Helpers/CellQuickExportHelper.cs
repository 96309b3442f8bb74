/*
 * Wires a video cell's export command to quick exports from the scrubber context menu. The command
 * parameter is an object array holding the context menu and the chosen menu text. That text picks
 * a time window around the right-clicked scrubber time, or opens a dialog for a custom range. The
 * window becomes a trimmed clip in a new export playlist. The start-export dialog is then shown
 * with a name built from the data source and the clip start. The command is enabled only with
 * export permission, a usable parameter and a clip at the right-clicked time.
 */
using System;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Unity;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellQuickExportHelper
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISecurityManager _securityManager;
        public VideoCellViewModelBase VideoCellViewModel { get; }

        public CellQuickExportHelper(
            VideoCellViewModelBase videoCellViewModel,
            IGlobalWindowManager globalWindowManager,
            ISecurityManager securityManager)
        {
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
            VideoCellViewModel = videoCellViewModel;
            // The cell's ExportCommand is replaced here, so both running and enabling it go
            // through this instance.
            VideoCellViewModel.ExportCommand = new GalaSoft.MvvmLight.CommandWpf.RelayCommand<object>(ExecuteQuickExportCommand, CanExecuteQuickExportCommand);
        }

        internal void ExecuteQuickExportCommand(object parameter)
        {
            // The cast throws for a non-array parameter, while null is logged and ignored. Index 0
            // must be a ContextMenu and index 1 a string, so the array needs at least two
            // elements.
            var parameters = (object[])parameter;
            if (parameters == null)
            {
                Log.Debug("CommandParameter is null.");
                return;
            }

            var contextMenu = (ContextMenu)parameters[0];
            var actionString = (string)parameters[1];

            if (contextMenu == null || string.IsNullOrEmpty(actionString))
            {
                Log.Debug("CommandParameter is unvalid.");
                return;
            }

            // The clip is built first; Start and End are filled in by the branch matching the menu
            // text.
            var trimmedClip = new TrimmedClipModel(VideoCellViewModel.DataSource,
                VideoCellViewModel.SelectedDataStorageSource,
                VideoCellViewModel.DataSourceViewModel?.DataEncodingID);

            // Falls back to the local current time when there is no playback manager or scrubber.
            var dateTimeAtContextMenuRightClick = DateTime.Now;
            if (VideoCellViewModel.PlaybackManager != null && VideoCellViewModel.PlaybackManager.ScrubberViewModel != null)
            {
                dateTimeAtContextMenuRightClick = VideoCellViewModel.PlaybackManager.ScrubberViewModel.TimeOnMouseRightClickPosition;
            }

            // The menu text is compared with resource strings. Text matching none of them leaves
            // Start and End as the clip was created.
            if (actionString == PhoenixStrings.QuickExport_Custom_ContextMenuButton)
            {
                // The dialog is seeded with one minute from the right-click; for example, a
                // right-click at 10:00 proposes 10:00 to 10:01.
                var timeRange = new Common.Extensions.DateTimeRangeNullable(dateTimeAtContextMenuRightClick,
                    dateTimeAtContextMenuRightClick.AddMinutes(1));
                var customQuickExportDialogViewModel = new CustomQuickExportDialogViewModel { TimeRange = timeRange };
                _globalWindowManager.ShowCustomQuickExportDialog(customQuickExportDialogViewModel, VideoCellViewModel.ParentDetail?.ParentWindow);

                if (customQuickExportDialogViewModel.IsCanceled)
                {
                    return;
                }

                // A missing range or an open end is filled with the current UTC time.
                trimmedClip.Start = customQuickExportDialogViewModel.TimeRange?.Start ?? DateTime.UtcNow;
                trimmedClip.End = customQuickExportDialogViewModel.TimeRange?.End ?? DateTime.UtcNow;
            }
            else if (actionString == PhoenixStrings.QuickExport_Previous5Mins_ContextMenuButton)
            {
                // For example, a right-click at 10:00 exports 09:55 to 10:00; the branches below
                // shift the window by one or five minutes the same way.
                trimmedClip.Start = dateTimeAtContextMenuRightClick.AddMinutes(-5);
                trimmedClip.End = dateTimeAtContextMenuRightClick;
            }
            else if (actionString == PhoenixStrings.QuickExport_PreviousMin_ContextMenuButton)
            {
                trimmedClip.Start = dateTimeAtContextMenuRightClick.AddMinutes(-1);
                trimmedClip.End = dateTimeAtContextMenuRightClick;
            }
            else if (actionString == PhoenixStrings.QuickExport_NextMin_ContextMenuButton)
            {
                trimmedClip.Start = dateTimeAtContextMenuRightClick;
                trimmedClip.End = dateTimeAtContextMenuRightClick.AddMinutes(1);
            }
            else if (actionString == PhoenixStrings.QuickExport_Next5Mins_ContextMenuButton)
            {
                trimmedClip.Start = dateTimeAtContextMenuRightClick;
                trimmedClip.End = dateTimeAtContextMenuRightClick.AddMinutes(5);
            }

            // NewPlaylist is called before the clip is added, so the clip goes into a fresh
            // playlist on the resolved export view model.
            var exportViewModel = ViewModelLocator.Container.Resolve<ExportViewModel>();
            exportViewModel.NewPlaylist();
            exportViewModel.AddTrimmedClip(trimmedClip);

            // A named data source gives its name, a space and the clip start in local time;
            // otherwise the untitled name is kept.
            var playlistName = PhoenixStrings.UntitledExportPlaylistName;
            if (VideoCellViewModel != null && VideoCellViewModel.DataSource != null && VideoCellViewModel.DataSource.Name.HasValue())
            {
                playlistName = VideoCellViewModel.DataSource.Name + " " + trimmedClip.Start.ToLocalTime();
            }

            _globalWindowManager.ShowStartExportDialog(new StartExportDialogViewModel(_globalWindowManager, _securityManager, exportViewModel, playlistName),
                VideoCellViewModel.ParentDetail.ParentWindow);
        }

        /// <summary>
        /// Repeats the parameter checks of the execute path without running anything. The clip
        /// lookup passes a null data source ID, and a missing playback manager yields false.
        /// </summary>
        internal bool CanExecuteQuickExportCommand(object parameter)
        {
            if (!VideoCellViewModel.HasExportPermission)
            {
                return false;
            }

            var parameters = (object[])parameter;
            if (parameters == null)
            {
                Log.Debug("CommandParameter is null.");
                return false;
            }

            var contextMenu = (ContextMenu)parameters[0];
            var actionString = (string)parameters[1];

            if (contextMenu == null || string.IsNullOrEmpty(actionString))
            {
                Log.Debug("CommandParameter is unvalid.");
                return false;
            }

            var dateTimeAtContextMenuRightClick = DateTime.Now;
            if (VideoCellViewModel.PlaybackManager != null && VideoCellViewModel.PlaybackManager.ScrubberViewModel != null)
            {
                dateTimeAtContextMenuRightClick = VideoCellViewModel.PlaybackManager.ScrubberViewModel.TimeOnMouseRightClickPosition;
            }

            return VideoCellViewModel.PlaybackManager?.GetClipExistsAtPosition(dateTimeAtContextMenuRightClick, null) == true;
        }
    }
}
