/*
 * Video cell view model that also hosts an overlay plugin, which PluginViewModel loads after the
 * base video content has loaded. The camera name and date stamp are hidden at construction and on
 * unload, and shown again once video loads. Closing with the cell's own close command clears the
 * plugin's ID, key and state from cell info only when the plugin reports no shutdown in progress,
 * then asks the shutdown manager to close the cell. A full unload runs SecondaryAction(true) ahead
 * of the base unload.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Cell
{
    public class OverlayPluginCellViewModel : VideoCellViewModelBase, ICanToggleFullScreen, IHaveEscapeKeyHandler
    {
        private readonly IDispatcher _dispatcher;
        private readonly IShutdownManager _shutdownManager;

        public OverlayPluginCellViewModel(ViewModelContext viewModelContext, VideoCellEnvironment videoCellEnvironment)
            : base(viewModelContext, videoCellEnvironment)
        {
            _dispatcher = videoCellEnvironment.Dispatcher;

            // Tags the cell info as overlay-plugin content; ExecuteCloseCommand resets it to None
            // when the plugin is removed.
            _cellInfo.ContentType = Serenity.Interfaces.Custom.CellContentType.OverlayPlugin;
            ShowCameraNameAndDateStamp = false;
            IsLoading = false;
            _shutdownManager = videoCellEnvironment.ShutdownManager;
        }

        protected override void ExecuteCloseCommand()
        {
            if (PluginViewModel.ShutdownStatus == PhxShutdownStatus.None)
            {
                // We are closing the cell with the 'x' so remove the plugin from our cell info.
                // (PhxShutdownStatus.None means it was closed directly and not through the plugin.)
                _cellInfo.PluginKey = null;
                _cellInfo.PluginState = null;
                _cellInfo.PluginID = null;
                _cellInfo.ContentType = Serenity.Interfaces.Custom.CellContentType.None;
            }

            _shutdownManager.RequestClose(this);
        }

        protected internal override async Task LoadCellContentAsyncInternal(CancellationToken cancelToken)
        {
            Log.Debug("Loading overlay plugin cell content.");
            await base.LoadCellContentAsyncInternal(cancelToken);
            // Runs only after the base video content has loaded, using the plugin ID, key and
            // saved state stored in cell info.
            await PluginViewModel.LoadPluginAsync(_cellInfo.PluginID, _cellInfo.PluginKey, _cellInfo.PluginState, ElementCreationMonitor, TucsonController);
            // Raised by name so bindings to HasPlugin read it again once the plugin load has
            // finished.
            this.NotifyPropertyChanged("HasPlugin");
            OnVideoCellChange(-1);
        }

        protected internal override Task<Func<Task>> UnloadCellContentAsyncInternal(bool unloadAll)
        {
            Log.Debug("Unloading overlay plugin cell content.");
            ShowCameraNameAndDateStamp = false; ;

            // The plugin is told the video is gone before any unloading step below runs.
            PluginViewModel.OnVideoRemoved();

            // call this before the base method because it is what causes the viewmodel resources to be disposed.
            if (unloadAll)
            {
                SecondaryAction(true);
            }

            return base.UnloadCellContentAsyncInternal(unloadAll);
        }

        protected override async Task OnVideoLoaded(CancellationToken thisSequenceToken)
        {
            await base.OnVideoLoaded(thisSequenceToken);
            ShowCameraNameAndDateStamp = true;
        }

        public override void Cleanup()
        {
            // Runs ahead of the log entry and the base cleanup.
            OnBeforeCleanup();

            Log.Debug("Clean up the plugin cell.");

            base.Cleanup();
        }
    }
}
