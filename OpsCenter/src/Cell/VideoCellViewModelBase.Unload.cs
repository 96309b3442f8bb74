using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.FullScreen;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The members that the cell's unload and clean-up (VideoCellViewModelBase.Lifecycle) read and that no other piece holds.
    /// Helpers of a later version that nothing in this one creates stay null, each typed by an interface with only the
    /// members those lines call.
    /// </summary>
    public partial class VideoCellViewModelBase
    {
        private readonly CellToTabInteractionConsumer _cellToTabInteractionConsumer = new CellToTabInteractionConsumer();
        private readonly OverlayVisibilityRegistry _overlayVisibility = new OverlayVisibilityRegistry();

        /// <summary>The full-screen window that shows this cell, if any; an unload lets it go.</summary>
        public FullScreenWindow FullScreenWindow { get; set; }

        public IVirtualEnvironmentManager VirtualEnvironmentManager { get; protected set; }

        public IGlobalTimeSource GlobalTimeSource { get; protected set; }

        public IPtzConfigData PtzConfigData { get; protected set; }

        public ICellHelper DwellControlManager { get; protected set; }

        public ICellHelper PointClickManager { get; protected set; }

        public ICellHelper ActionLogSubscriptionManager { get; protected set; }

        public ICellHelper TimeGestureTracker { get; protected set; }

        /// <summary>Asks this cell for its call-up dialog.</summary>
        protected LogicalCommandService CallUpDialogRequestLogicalService { get; } = new LogicalCommandService();

        /// <summary>Puts this cell into digital PTZ (zoom).</summary>
        protected LogicalCommandService SetDigitalPtzZoomCommand { get; } = new LogicalCommandService();

        /// <summary>Stops the camera of this cell from panning.</summary>
        protected LogicalCommandService StopAutoPanLogicalService { get; } = new LogicalCommandService();

        /// <summary>Raised when an exception case was sent from this cell.</summary>
        public event EventHandler ExceptionCaseSent;

        /// <summary>A cell taken out of its tab leaves the PTZ or digital PTZ session it holds.</summary>
        private async Task ClosePtzSessionOnRemove()
        {
            if (Status == CameraPtzStatus.PTZ)
            {
                await DeactivatePtz();
            }
            else if (Status == CameraPtzStatus.DigitalPTZ)
            {
                await DeactivateDigitalPtz();
            }
        }

        /// <summary>The counterpart of LoadPtzController: detaches from the controller and shuts the controllers down.</summary>
        private Task UnloadPtzController()
        {
            CellPtzHelper.PtzController.ImmersiveCellLayoutChanged -= this.PtzController_OnImmersiveCellLayoutChanged;
            CellPtzHelper.Dispose();
            NotifyPropertyChanged(() => IsPresetAvailable);
            return Task.CompletedTask;
        }

        /// <summary>No global time source is set in this version, so nothing calls this.</summary>
        private void GlobalTimeSourceOnOnTimeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>The stats overlay shown or hidden changes the refresh rate the cell needs.</summary>
        private void OverlayViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VideoStatsViewModel.Visibility))
            {
                UpdateRefreshRate();
                NotifyPropertyChanged(nameof(ShowVideoStatsOverlay));
            }
        }

        private void OnCallUpDialogRequestLogicalService() => ShowCellCallUpDialog().RunAsync();

        private void OnSetDigitalPtzZoomCommandService() => ExecuteActivateDigitalPtzCommand();

        private void OnStopAutoPanCommandService() => CellPtzHelper.Stop().RunAsync();

        /// <summary>Drops every handler the logical command services still hold.</summary>
        private void UnsubscribeToLogicalCommandServices()
        {
            CallUpDialogRequestLogicalService.Clear();
            SetDigitalPtzZoomCommand.Clear();
            StopAutoPanLogicalService.Clear();
        }
    }
}
