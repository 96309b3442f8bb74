/*
 * Runs PTZ for an immersive cell on top of the base controller. It adds one immersive error
 * condition to each listed component, so an ImmersivePtzException from any of them shows the
 * cell's IPTZFailed notification. It saves and restores the view coordinates, the divider position
 * and whether the divider is dynamic, all through the immersive operations. Activation connects
 * the adapter and deactivation disconnects it, and the operations' cell-layout events are
 * forwarded until Shutdown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersivePtzController : PtzControllerBase
    {
        private readonly IImmersivePtzOperations _operations;
        public readonly PtzErrorCondition _immersiveErrorCondition;

        #region .ctor

        public ImmersivePtzController(Guid cellId, ISchedulerFactory schedulerFactory, IPtzAdapterProvider ptzAdapterProvider, IPanTiltComponent panTiltComponent, IFocusComponent focusComponent, IIrisComponent irisComponent, ILockComponent lockComponent, IJoystickComponent joystickComponent, IZoomComponent zoomComponent, ISplitCellComponent splitCellComponent, ICenterComponent centerComponent, IDragComponent enhancedCenterComponent, IHaveTucsonController tucsonControllerSource, ImmersivePtzOperationsFactory operationsFactory, IPresetsAndPatternsComponent presetsAndPatternsComponent)
            : base(cellId, schedulerFactory, ptzAdapterProvider, panTiltComponent, focusComponent, irisComponent, lockComponent, joystickComponent, zoomComponent, splitCellComponent, centerComponent, enhancedCenterComponent, presetsAndPatternsComponent)
        {
            _immersiveErrorCondition = PtzErrorCondition.Create<ImmersivePtzException>(RespondToException, false);
            _operations = operationsFactory.Get(tucsonControllerSource);
            // The handler stays subscribed for the controller's lifetime, and Shutdown removes it.
            _operations.CellLayoutChanged += ImmersiveOps_OnCellLayoutChanged;
            AddImmersiveErrorCondition();
        }

        private void ImmersiveOps_OnCellLayoutChanged(object sender, Tucson.Core.Immersive.CellLayoutChangedEventArgs e)
        {
            OnImmersiveCellLayoutChanged(e.Layout);
        }
        #endregion .ctor

        #region IPtzController Members
        public override void Shutdown()
        {
            // Unsubscribing before the base shutdown keeps layout events from reaching a
            // controller that is being torn down.
            _operations.CellLayoutChanged -= ImmersiveOps_OnCellLayoutChanged;
            base.Shutdown();
        }

        public override void Rotate(VideoRotation rotate)
        {
        }
        #endregion IPtzController Members

        /// <summary>
        /// Adds the same condition instance to nine components, so an immersive failure in any of
        /// them leads to the same IPTZFailed notification.
        /// </summary>
        private void AddImmersiveErrorCondition()
        {
            PanTilt.ErrorConditions.Add(_immersiveErrorCondition);
            Focus.ErrorConditions.Add(_immersiveErrorCondition);
            Iris.ErrorConditions.Add(_immersiveErrorCondition);
            Lock.ErrorConditions.Add(_immersiveErrorCondition);
            JoystickHandler.ErrorConditions.Add(_immersiveErrorCondition);
            Zoom.ErrorConditions.Add(_immersiveErrorCondition);
            SplitCell.ErrorConditions.Add(_immersiveErrorCondition);
            CenterComponent.ErrorConditions.Add(_immersiveErrorCondition);
            Drag.ErrorConditions.Add(_immersiveErrorCondition);
        }

        #region PtzControllerBase

        /// <summary>
        /// Uses neither the exception nor the flag, and only posts IPTZFailed for this cell through
        /// the default messenger.
        /// </summary>
        private void RespondToException(Exception exception, bool rethrow)
        {
            Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.IPTZFailed, CellId));
        }

        /// <summary>
        /// Restores the saved coordinates first and the divider afterwards; a null state is logged
        /// and ignored.
        /// </summary>
        public override void RestorePtzState(ISerPtzState ptzState)
        {
            if (ptzState == null) {
                Log.Warn("Cannot restore state, ptzState is null.", CallerDetails.Here);
                return;
            }

            var coord = ptzState.ImmersiveCoordinate;
            Log.Debug($"Restore coordinates: {coord.X}, {coord.Y}, {coord.Z}", CallerDetails.Here);
            _operations.RestoreState(coord.X, coord.Y, coord.Z);

            var dividerPos = ptzState.ImmersiveDividerPos;
            var isDividerDynamic = ptzState.IsImmersiveDividerDynamic;

            // Chooses the Dynamic layout only for a position strictly between 0 and 1 that was
            // saved as dynamic. Example: 0.4 dynamic gives Dynamic, 0.4 fixed sets the divider to
            // 0.4, and 1.0 dynamic also sets the position 1.0 directly.
            if (dividerPos > 0 && dividerPos < 1 && isDividerDynamic) {
                _operations.SetCellLayout(Tucson.Core.StreamData.Schema.CellLayout.Dynamic);
            } else {
                _operations.SetDividerPosition(dividerPos);
            }
        }

        /// <summary>
        /// Gives a synchronous snapshot built from the last coordinates requested, not the ones the
        /// view reached; with no request yet, the state has no coordinate.
        /// </summary>
        public override ISerPtzState GetPtzState()
        {
            var lastCoords = _operations.GetLastRequestedCoordinates();
            SerPtzState ptzState = lastCoords == null
                ? new SerPtzState()
                : new SerPtzState(new SerCoordinate(lastCoords.Item1, lastCoords.Item2, lastCoords.Item3));

            var dividerValues = _operations.CurrentDividerValues;
            var dividerPos = dividerValues.PercentToCenterOfDivider;
            var isDividerDynamic = dividerValues.IsPositionDynamic;


            ptzState.ImmersiveDividerPos = dividerPos;
            ptzState.IsImmersiveDividerDynamic = isDividerDynamic;

            return ptzState;
        }

        /// <summary>
        /// Asynchronous variant that asks the operations for the absolute coordinates of the PTZ
        /// sub-cell instead of using the last requested ones.
        /// </summary>
        public override async Task<ISerPtzState> GetPtzStateAsync()
        {
            var ptzState = new SerPtzState();
            var dividerValues = _operations.CurrentDividerValues;
            var dividerPos = dividerValues.PercentToCenterOfDivider;
            var isDividerDynamic = dividerValues.IsPositionDynamic;
            ptzState.ImmersiveDividerPos = dividerPos;
            ptzState.IsImmersiveDividerDynamic = isDividerDynamic;

            var coordinatesOption = await _operations.GetAbsoluteCoordinates(SubCell.PtzView);
            // When no coordinates are available, the state carries only the divider values.
            if (!coordinatesOption.HasValue) {
                return ptzState;
            }

            var coordinates = coordinatesOption.Value;
            ptzState.ImmersiveCoordinate = new SerCoordinate(coordinates.X, coordinates.Y, coordinates.Z);
            return ptzState;
        }
        /// <summary>
        /// As async void, the override returns to its caller before the adapter lookup and
        /// connection finish.
        /// </summary>
        public override async void OnActivate()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapter();
            await ptzAdapter?.Connect();
        }

        /// <summary>
        /// Mirrors OnActivate; the joystick component stops polling when the adapter raises
        /// Disconnected.
        /// </summary>
        public override async void OnDeactivate()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapter();
            await ptzAdapter?.Disconnect();
        }

        public async Task SetShowLinkedPtzIndicator(bool isEnabled, Color? color = null)
        {
            await _operations.SetShowLinkedPtzIndicator(isEnabled, color);
        }

        public override Task SetImmersivePositionIndicator(bool show)
        {
            return _operations.SetImmersivePositionIndicator(show);
        }

        public override Task<bool> SetImmersiveCellLayout(Tucson.Core.StreamData.Schema.CellLayout layout)
        {
            return _operations.SetCellLayout(layout);
        }

        public override Task<Functional.Option.Option<Tucson.Core.StreamData.Schema.CellLayout>> GetImmersiveCellLayout()
        {
            return _operations.GetCellLayout();
        }
        /// <summary>
        /// Read from the current divider values on each access, not cached.
        /// </summary>
        public override bool IsImmersiveDividerDynamic {
            get { return _operations.CurrentDividerValues.IsPositionDynamic; }
        }

        #endregion PtzControllerBase
    }
}
