/*
 * Builds the Serenity PTZ controller for one cell on the shared base, with null split-cell and
 * drag components. The constructor creates one error condition for SerenityException and adds it
 * to the ErrorConditions of the pan-tilt, focus, iris, lock, joystick, zoom and centre components.
 * That condition's handler, RespondToSerenityException, turns server error codes into
 * notifications for this cell. Initialize wraps a Serenity controller in a SerenityPtzAdapter
 * before passing it to the base initialisation, and Rotate pushes the video rotation to the
 * components that take it.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using System;
using System.Threading.Tasks;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Cell.Ptz;


namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    public class SerenityPtzController : PtzControllerBase
    {
        private readonly ISecurityManager _securityManager;
        /// <summary>
        /// A single instance is shared by every component list it is added to.
        /// </summary>
        private readonly PtzErrorCondition _serenityErrorCondition;
        

        public SerenityPtzController(Guid cellId,
                            ISecurityManager securityManager,
                            ISchedulerFactory schedulerFactory,
                            IPtzAdapterProvider ptzAdapterProvider,
                            IPanTiltComponent panTiltComponent,
                            IFocusComponent focusComponent,
                            IIrisComponent irisComponent,
                            ILockComponent lockComponent,
                            IJoystickComponent joystickComponent,
                            IZoomComponent zoomComponent,
                            ICenterComponent centerComponent,
                            IPresetsAndPatternsComponent presetsAndPatternsComponent)
            : base(cellId, 
                    schedulerFactory,
                    ptzAdapterProvider,
                    panTiltComponent,
                    focusComponent,
                    irisComponent,
                    lockComponent,
                    joystickComponent,
                    zoomComponent,
                    new NullSplitCellComponent(),
                    centerComponent,
                    new NullDragComponent(),
                    presetsAndPatternsComponent)
        {
            _securityManager = securityManager;
            // The condition must exist before AddSerenityErrorCondition runs, otherwise null would
            // be added to each list.
            _serenityErrorCondition = PtzErrorCondition.Create<SerenityException>(RespondToSerenityException, false);
            AddSerenityErrorCondition();
        }

        private void AddSerenityErrorCondition()
        {
            // Only these seven components receive the condition, and the presets-and-patterns
            // component is not among them.
            PanTilt.ErrorConditions.Add(_serenityErrorCondition);
            Focus.ErrorConditions.Add(_serenityErrorCondition);
            Iris.ErrorConditions.Add(_serenityErrorCondition);
            Lock.ErrorConditions.Add(_serenityErrorCondition);
            JoystickHandler.ErrorConditions.Add(_serenityErrorCondition);
            Zoom.ErrorConditions.Add(_serenityErrorCondition);
            CenterComponent.ErrorConditions.Add(_serenityErrorCondition);
        }

        public Task<bool> Initialize(ISerPtzController serPtzController)
        {
            // No data source id is passed, so PtzErrorMessages from this adapter carry a null id.
            IPtzAdapter serenityPtzAdapter = new SerenityPtzAdapter(serPtzController, _securityManager, new SerenityPresetProvider(serPtzController));
            return Initialize(serenityPtzAdapter);
        }


        public override void Rotate(VideoRotation rotation)
        {
            // The zoom, focus, iris and lock components do not receive the rotation.
            PanTilt.Rotation = rotation;
            JoystickHandler.Rotation = rotation;
            CenterComponent.Rotation = rotation;
        }

        private void RespondToSerenityException(Exception exception, bool rethrow)
        {
            SerenityException serenityException = exception as SerenityException;
            // Exceptions of any other type produce no notification.
            if (serenityException == null) { return; }

            // Codes not listed below are ignored and show no notification.
            switch (serenityException.Code)
            {
                case SerenityCode.Ptz_Locked:
                    Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraLocked, CellId));
                    break;
                    
                case SerenityCode.Ptz_LockedOverride:
                    // Shows the same message as Ptz_Locked, and this case also refreshes the lock
                    // component's local state.
                    Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraLocked, CellId));

                    // Cause the cell to show locked
                    Lock.RefreshLocalLockState();

                    break;
                case SerenityCode.ResourceQuery_Opened:
                    Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraUnavailable, CellId));
                    break;

                case SerenityCode.Ptz_RequestOverride:
                    Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzNeedOverride, CellId));
                    break;

                case SerenityCode.Session_Unauthorized:
                    Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.PtzUnauthorized, CellId));
                    break;
            }
        }
    }
}
