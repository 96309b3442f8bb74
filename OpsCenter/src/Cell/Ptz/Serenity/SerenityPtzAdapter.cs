/*
 * Adapts a Serenity PTZ controller and a preset provider to the application's PTZ adapter
 * interface. Movement, centring, zoom, iris and focus commands go through Report, which awaits the
 * controller's task and broadcasts a success or error message to the cells through the MVVM Light
 * messenger. Preset, pattern, lock and connection calls pass straight through and send neither
 * message. Lock and Unlock each build a Serenity lock record, and GetLockState combines the
 * server's lock record and user into a SerenityLockState.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Units;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Exceptions;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    
    /// <summary>
    /// This class is the Serenity implementation of the IPtzAdapter interface.
    /// It wraps the existing technology-specific mechanism used to control PTZ data.
    /// </summary>
    public class SerenityPtzAdapter : IPtzAdapter
    {
        readonly ISerPtzController _serenityPtzController;
        readonly ISecurityManager _securityManager;
        readonly IPresetProvider _presetProvider;
        /// <summary>
        /// Sent with every PtzErrorMessage, and stays null when the constructor gets no id.
        /// </summary>
        readonly string _dataSourceId;

        public SerenityPtzAdapter(ISerPtzController serenityPtzController, ISecurityManager securityManager, IPresetProvider presetProvider, string dataSourceId = null)
        {
            _serenityPtzController = serenityPtzController;
            _securityManager = securityManager;
            _presetProvider = presetProvider;
            _dataSourceId = dataSourceId;
        }

        /// <summary>Tells the cells whether a command to the camera worked (PtzOkMessage) or how the server refused it (PtzErrorMessage).</summary>
        private async Task Report(Task command)
        {
            try
            {
                // Because the command is awaited first, the OK message goes out only after the
                // command has finished without an exception.
                await command;
                Messenger.Default.Send(new PtzOkMessage());
            }
            catch (SerenityException e)
            {
                Messenger.Default.Send(new PtzErrorMessage(_dataSourceId, e.HttpCode, e.Code, e.Message));
                // Rethrowing after the message means the awaiting caller still sees the failure.
                // Exceptions other than SerenityException send neither message and propagate
                // unchanged.
                throw;
            }
        }

        public ILimits Limits
        {
            get { return _serenityPtzController.Limits; }
        }

        public ILimit PresetIndexRange
        {
            get { return _serenityPtzController.PresetIndexRange; }
        }


        public int? Z
        {
            get { return _serenityPtzController.z; }
        }


        public bool IsClickToCenterAvailable
        {
            get { return _serenityPtzController.IsClickToCenterAvailable; }
        }

        public bool IsRefreshPresetsAndPatternsAvailable
        {
            get { return _serenityPtzController.IsRefreshPresetsAndPatternsAvailable; }
        }


        public bool CanLock
        {
            get { return _serenityPtzController.CanLock; }
        }

        public Task PTZ(int? vx, int? vy, int? vz, int? xOffset, int? yOffset, int? zOffset)
        {
            return Report(_serenityPtzController.PTZ(vx, vy, vz, xOffset, yOffset, zOffset));
        }

        public Task PTZ(int? vx, int? vy, int? vz, int? xOffset, int? yOffset, int? zOffset, int? focusAbsolute, int? focusVelocity, int? irisAbsolute, int? irisVelocity)
        {
            return Report(_serenityPtzController.PTZ(vx, vy, vz, xOffset, yOffset, zOffset, focusAbsolute, focusVelocity, irisAbsolute, irisVelocity));
        }

        public Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.None, Action displayIndicatorAction = null)
        {
            // Delegates to the rotation-aware overload with rotation 0, mode None and no indicator
            // action.
            return Center(pointPercents, 0, CenterOnPointMode.None, null);
        }

        public Task Center(Point pointPercents, int rotation, CenterOnPointMode mode = CenterOnPointMode.None, Action displayIndicatorAction = null)
        {
            // Maps a 0..1 fraction of the view to an offset of -100..100 around the centre. For
            // example, X 0.75 gives (1.5 - 1) * 100 = 50 and X 0 gives -100, and Convert.ToInt32
            // rounds halves to even.
            int xAbsoluteOffset = Convert.ToInt32(((pointPercents.X * 2.0) - 1.0) * 100);
            int yAbsoluteOffset = Convert.ToInt32(((pointPercents.Y * 2.0) - 1.0) * 100);

            // A rotation that VideoRotation does not define is replaced by 0 before the switch.
            int direction = Enum.IsDefined(typeof(VideoRotation), (int)rotation) ? (int)rotation : 0;
            switch ((VideoRotation)direction)
            {
                // Each case swaps and negates the axes for its rotation. For 90, (x, y) = (50,
                // -20) becomes (-20, -50); for 270 the same offset becomes (20, 50); and 180
                // negates both.
                case VideoRotation.Angle90:
                    int temp = xAbsoluteOffset;
                    xAbsoluteOffset = yAbsoluteOffset;
                    yAbsoluteOffset = -temp;
                    break;
                case VideoRotation.Angle180:
                    xAbsoluteOffset = -xAbsoluteOffset;
                    yAbsoluteOffset = -yAbsoluteOffset;
                    break;
                case VideoRotation.Angle270:
                    temp = xAbsoluteOffset;
                    xAbsoluteOffset = -yAbsoluteOffset;
                    yAbsoluteOffset = temp;
                    break;
                case VideoRotation.Angle0:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("rotation", rotation, null);
            }

            // Y is negated here, so a Y fraction above 0.5, which gives a positive offset above,
            // is sent as a negative value, and the third argument is always 100.
            return Report(_serenityPtzController.ClickToCenter(xAbsoluteOffset, -yAbsoluteOffset, 100));
        }

        // Zoom Functions 
        public Task ZoomAbsolute(int z)
        {
            return Report(_serenityPtzController.ZoomAbsolute(z));
        }

        // Iris Functions 
        public Task Iris(int? irisAbsolute, int? irisVelocity)
        {
            return Report(_serenityPtzController.Iris(irisAbsolute, irisVelocity));
        }

        // Focus Functions 
        public Task Focus(int? focusAbsolute, int? focusVelocity)
        {
            return Report(_serenityPtzController.Focus(focusAbsolute, focusVelocity));
        }


        public async Task<ISet<IPreset>> GetPtzPresetsAsync()
        {
            // Preset calls go straight to the preset provider, without Report's OK or error
            // messages.
            return await _presetProvider.GetPtzPresetsAsync();
        }

        public async Task<bool> HasAddDigitalPresetPermission()
        {
            return await _presetProvider.HasAddDigitalPresetPermission();
        }

        public async Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null)
        {
            return await _presetProvider.AddDigitalPreset(name, x, y, z, description);
        }

        public async Task<bool> HasAddPresetPermission()
        {
            return await _presetProvider.HasAddPresetPermission();
        }

        public async Task<bool> AddPreset(int index)
        {
            return await _presetProvider.AddPreset(index);
        }

        public Task<bool> HasTriggerPresetPermission()
        {
            return _presetProvider.HasTriggerPresetPermission();
        }

        public Task TriggerPreset(int index)
        {
            return _presetProvider.TriggerPreset(index);
        }

        public async Task<ISet<IPreset>> GetPtzPatternsAsync()
        {
			SerPtzPatterns serPtzPatterns = await _serenityPtzController.GetPtzPatternsAsync();
            // A null pattern set from the controller is returned as null rather than as an empty
            // set.
            return serPtzPatterns == null ? null : serPtzPatterns.AsSet();
        }

        public async Task<bool> HaltPatterns()
        {
            SerPtzPatterns currSerPtzPatterns = await _serenityPtzController.GetPtzPatternsAsync();
            // Patterns are fetched again on every call, and when none come back the &&
            // short-circuits, so no halt is attempted and false is returned.
            return currSerPtzPatterns != null && await currSerPtzPatterns.HaltPatterns();
        }

        public Task RefreshPresetsAndPatterns()
        {
            return _serenityPtzController.RefreshPresetsAndPatterns();
        }

        public Task Connect()
        {
            return _serenityPtzController.Connect();
        }

        public Task Disconnect()
        {
            return _serenityPtzController.Disconnect();
        }

        public Task Lock(TimeSpan? expireTime)
        {
            // The expiry is sent in whole seconds because the cast drops any fraction (90.7 s
            // becomes 90), and no expiry sends a null duration with the lock flag set to true.
            SerPtzLockState lockState = new SerPtzLockState(expireTime.HasValue ? (uint?)expireTime.Value.TotalSeconds : null, true);
            return _serenityPtzController.SetPtzLock(lockState);
        }

        public Task Unlock()
        {
            // Unlocking sends a record with no expiry and the lock flag set to false.
            SerPtzLockState lockState = new SerPtzLockState(null, false);
            return _serenityPtzController.SetPtzLock(lockState);
        }

        public async Task<ILockState> GetLockState()
        {
            // The lock record and the user are fetched one after the other, and the user from
            // GetPtzUser is what IsLockedByCurrentUser compares with the record's Owner.
            SerPtzLockState serLockState = await _serenityPtzController.GetPtzLock();
            ISerUser lockOwner = await _serenityPtzController.GetPtzUser();
            return new SerenityLockState(lockOwner, serLockState);
        }        

    }
}
