using System;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    ///     Base class for the ViewModel that is used for Video Cells
    /// </summary>
    public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController,
                                                  IHaveSize, ICanDoPlayback
    {
        /// <param name="unloadAll">True to unload all. False to just release the video.</param>
        public async Task<Func<Task>> Unload(bool unloadAll)
        {
            // The controller is captured before unloading starts, so the dispose delegate still
            // refers to it if unloading changes TucsonController.
            var controller = TucsonController;
            Func<Task> disposeController = () => Task.CompletedTask;
            if (controller != null)
            {
                // Disposal is deferred: on success the caller receives this delegate and decides
                // when to dispose the controller.
                disposeController = controller.DisposeAsync;
            }

            // Without a controller, the returned delegate is a completed no-op, so callers can
            // always await the result.
            try
            {
                await UnloadVideoAsync();

                // Terminate the cell (unloadAll)
                await UnloadCellContentAsync(unloadAll);

                return disposeController;
            }
            catch (Exception)
            {
                // On failure the controller is disposed here, because the caller never receives
                // the delegate.
                await disposeController();

                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the cell never reports video after an
                // unload attempt.
                HasVideo = false;
                ParentTabViewModel?.TabModeViewModel?.ParentTabViewModel?.CheckIsDirty();
            }
        }
        /// <exception cref="T:Dranetia.Phoenix.Shared.Extensions.LazyAggregateException" />
        /// <exception cref="T:System.AggregateException" />
        public async Task HandleExiting()
        {
            // The controller is cleaned up first, before timers, audio and PTZ state are reset.
            await CleanupTucsonController();

            // Resets the timestamp to the Unix epoch as the cleared value.
            Timestamp = Instant.FromUnixTimeTicks(0);
            IsFullViewEnabled = false;

            // UN-initialize the loop streaming timer
            DisposeLoopTimer();

            // Audio stop is started without being awaited, so exiting does not wait for it to
            // finish.
            AudioViewModel?.Stop().RunAsync();
            _cellVcrControlsViewModel?.CloseJumpToPopup();

            // To handle focusing back on Cell after shutdown/unregister/reload.
            if (IsMaximizedCellActivated && !IsMaximizedCellRefreshActivated)
            {
                // Toggling the maximize command restores the normal layout; it is skipped when the
                // maximize is only part of a refresh.
                MaximizeCellCommand.Execute(null);
            }

            // if stream viewer -> back up playback state
            BackupSinglePlaybackState();

            // Done after the playback state is backed up, so the backup still reflects the last
            // playback events.
            UnregisterForAllPlaybackManagerEvents();

            //Clear any configured data sources so that the stream/configured sources won't be displayed on the next cell level context menu
            if (CellInfo.DataSourceID != null && StreamErrorMessage == NoErrorStreamMessage.Instance &&
                CellInfo.ContentType == CellContentType.IPVideoSource)
            {
                // Only cleared when the stream ended without an error, so a failed source stays
                // selected.
                CellInfo.DataSourceID = null;
            }

            // if ptz -> store the configured ptz port 'index' for the next time the ptz is used
            BackupPtzState();

            // The PTZ state is backed up before the helper is disposed.
            CellPtzHelper.Dispose();

            // PTZ and digital PTZ are deactivated only when the cell holds joystick or keyboard
            // input.
            if (Status == CameraPtzStatus.PTZ && WantsJoystickOrKeyboardInput)
            {
                await DeactivatePtz();
            }
            if (Status == CameraPtzStatus.DigitalPTZ && WantsJoystickOrKeyboardInput)
            {
                await DeactivateDigitalPtz();
            }

            // The error message is reset last, after the data-source check above has read it.
            StreamErrorMessage = NoErrorStreamMessage.Instance;
        }
    }
}
