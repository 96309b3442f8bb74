using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Units;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public class ImmersivePtzAdapter : IPtzAdapter
    {
        /// <summary>
        /// Passed in place of a zoom value when only X and Y should be applied.
        /// </summary>
        private const double AbsoluteCoordsIgnored = -99;

        private readonly IImmersivePtzOperations _operations;
        private readonly ILimit _inputVelocityLimit;
        private readonly ILimit _inputZoomLimit;
        private readonly IPresetProvider _presetProvider;
        private readonly ILinkedPtzOperations _linkedPtzOperations;
        private static readonly Point _centerPoint = new Point(0.5, 0.5); 

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        private readonly ImmersiveLimits _limits = new ImmersiveLimits();

        public ILimits Limits => _limits;

        /// <summary>
        /// A single-element range means only index 0 is advertised.
        /// </summary>
        public ILimit PresetIndexRange => new Limit(0, 0);

        /// <summary>
        /// The immersive zoom level is scaled by 1000, so a level of 0.25 reads as 250.
        /// </summary>
        public int? Z => System.Convert.ToInt32(ImmersiveLimit.TranslateValueFromImmersiveToGeneric(_operations.CurrentZoomLevel, ImmersiveLimits.MULTIPLIER));

        /// <summary>
        /// States whether or not to advertise the functionality. 
        /// The initial implementation supports this feature.
        /// </summary>
        public bool IsClickToCenterAvailable => true;

        /// <summary>
        /// States whether or not to advertise the functionality.
        /// The initial implementation supports this feature.
        /// This class does has a RefreshPresetsAndPatterns() to support it (see the function's doc).
        /// </summary>
        public bool IsRefreshPresetsAndPatternsAvailable => true;

        public ImmersivePtzAdapter(IHaveTucsonController tucsonControllerSource, 
            ILimit inputVelocityLimit, ILimit inputZoomLimit, 
            IImmersivePtzOperationsFactory operationsFactory, IPresetProvider presetProvider, ILinkedPtzOperations linkedPtzOperations)
        {
            _operations = operationsFactory.Get(tucsonControllerSource);
            // The subscription is made here and again in Connect. Whether a repeated subscribe is
            // idempotent depends on the operations object.
            _operations.SubscribeToSizeAndPositionChanges();

            _inputVelocityLimit = inputVelocityLimit;
            _inputZoomLimit = inputZoomLimit;

            _presetProvider = presetProvider;
            _linkedPtzOperations = linkedPtzOperations;
        }

        public async Task PTZ(int? vx, int? vy, int? vz, int? xOffset = null, int? yOffset = null, int? zOffset = null)
        {
            // A missing velocity is treated as 0 on the input scale. That is not zero motion
            // unless the input range is symmetric.
            var immersiveVx = ConvertToImmersiveValue(vx ?? 0, _inputVelocityLimit, _limits.VX);
            var immersiveVy = ConvertToImmersiveValue(vy ?? 0, _inputVelocityLimit, _limits.VY);
            var immersiveVz = ConvertToImmersiveValue(vz ?? 0, _inputVelocityLimit, _limits.VZ);

            await _operations.SetVelocities(
                immersiveVx,
                immersiveVy,
                immersiveVz);
        }

        public Task PTZ(int? vx, int? vy, int? vz, int? xOffset, int? yOffset, int? zOffset, int? focusAbsolute,
            int? focusVelocity, int? irisAbsolute, int? irisVelocity)
        {
            // Focus and iris arguments are dropped because immersive cameras have no such limits.
            return PTZ(vx, vy, vz, xOffset, yOffset, zOffset);
        }

        private double ConvertToImmersiveValue(double inputValue, ILimit inputLimit, ImmersiveLimit outputLimit)
        {
            // Output bounds are brought back to the immersive scale, for example -1000 to 1000
            // becomes -1 to 1.
            var outputLimitMinInImmersive = outputLimit.TranslateValueFromGenericToImmersive(outputLimit.Min<double>());
            var outputLimitMaxInImmersive = outputLimit.TranslateValueFromGenericToImmersive(outputLimit.Max<double>());
            var inputLimitMin = inputLimit.Min<double>();
            var inputLimitMax = inputLimit.Max<double>();
            // The input is clamped to its limit before scaling, so the result always stays within
            // the output range.
            if (inputValue < inputLimitMin)
            {
                inputValue = inputLimitMin;
            }
            if (inputValue > inputLimitMax)
            {
                inputValue = inputLimitMax;
            }
            var inputLimitRange = inputLimitMax - inputLimitMin;
            // Linear mapping. With an input range of -100 to 100, a value of 50 is 75% of the
            // range, which maps to 0.5 on a -1 to 1 output. A zero-width input range divides by
            // zero.
            var inputValuePercentInLimit = Math.Abs(inputValue - inputLimitMin) / inputLimitRange;
            var outputLimitRange = (outputLimitMaxInImmersive - outputLimitMinInImmersive);
            return (outputLimitRange * inputValuePercentInLimit) + outputLimitMinInImmersive;
        }

        public Task Center(Point pointPercents, int rotation, CenterOnPointMode mode = CenterOnPointMode.CenterAllCameras, Action displayIndicatorAction = null)
        {
            // Rotation is ignored by this adapter.
            return Center(pointPercents, mode, displayIndicatorAction);
        }

        public async Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.CenterAllCameras, Action displayIndicatorAction = null)
        {
            // Determine which DividerValues to use
            var dividerValues = await _operations.GetDividerValues().RequireOrFail<DividerValues, ImmersivePtzException>();
            var percentToCenterOfDivider = dividerValues.PercentToCenterOfDivider;
            var percentOverhead = 1 - percentToCenterOfDivider;
            var subCell = _operations.DetermineSubCell(pointPercents, dividerValues);
            if (subCell == SubCell.Top)
            {
                // 1) Convert Cell Coords From Overhead to Panoramic if they clicked on the top half
                var percentXCell = pointPercents.X;
                // The top part is the area above the divider. Dividing by its share stretches the
                // click to a full 0 to 1 height.
                var percentYCell = pointPercents.Y / percentToCenterOfDivider; // Overhead to panoramic 

                // 2) Find to which absolute coords on the block those cell coords map
                // 3) Perform a SetAbsoluteCoords to center the Immersive camera to those coordinates
                await CenterOnPoint(percentXCell, percentYCell, mode, subCell, displayIndicatorAction);
            }
            else if (subCell == SubCell.Bottom)
            {
                // There is the situation where you do have linked cameras and you click perform a Center operation on the immersive, but
                // it's mode is set to CenterLinkedCamerasOnly, so it shouldn't do anything bc it's exclusive to LINKED CAMERAS only
                if (MoveImmersiveCamera(mode, subCell) || MoveLinkedCameras(mode, subCell))
                {
                    // 0) Calculate where the click was on the PZT cell from 0.0-1.0 as a function of the size of the PTZ cell
                    var percentXCell = pointPercents.X;
                    // Y is rebased to the part below the divider, for example divider 0.4 and
                    // click 0.7 gives 0.5. Without a divider, the raw Y is used.
                    var percentYCell = percentToCenterOfDivider > 0
                        ? ((pointPercents.Y - percentToCenterOfDivider) / percentOverhead)
                        : pointPercents.Y;

                    // Linked cameras take precedence here. For a bottom click, MoveLinkedCameras
                    // is true only in CenterCamerasInBoard mode.
                    if (MoveLinkedCameras(mode, subCell))
                    {
                        // 1) Do whatever you need to if your are in linked camera mode
                        await CenterOnPoint(percentXCell, percentYCell, mode, subCell, displayIndicatorAction);
                    }
                    else if (MoveImmersiveCamera(mode, subCell))
                    {
                        // 1) Do a drag for the full cell size which will be the same we did before this method was changed
                        await _operations.Drag(new Point(percentXCell, percentYCell), _centerPoint, true);
                    }
                }
            }
        }

        private async Task CenterOnPoint(double percentXCell, double percentYCell, CenterOnPointMode mode, SubCell subCell, Action displayIndicatorAction)
        {
            // Perform all other conversions BT doing GetCoordsFromCellCoords
            // 1) Convert Absolute coords from cell
            var absoluteCoords =
                await _operations.GetAbsoluteCoordsFromCellCoords(percentXCell, percentYCell, subCell).RequireOrFail<Coordinates, ImmersivePtzException>();

            // 1.5) Invoke the directional indicator, but only if this is for immersive, OR
            //      if the badge has appeared we know we are already in linked PTZ mode
            //      and I don't want the logic in the viewmodel to have to duplicate this nuanced boolean algebra for figuring out
            //      whether to show the badge or not.
            var displayIndicatorActionInvoked = false;
            // The indicator is shown at most once, even when both the immersive camera and the
            // linked cameras move.
            if (MoveImmersiveCamera(mode, subCell))
            {
                displayIndicatorAction?.Invoke();
                displayIndicatorActionInvoked = true;
                // The zoom is ignored, so centring keeps the current zoom, and it always targets
                // the bottom cell.
                await _operations.SetAbsoluteCoords(absoluteCoords.X, absoluteCoords.Y, AbsoluteCoordsIgnored, SubCell.Bottom);
            }

            if (MoveLinkedCameras(mode, subCell))
            {
                // Linked cameras move only when linked mode is active. A null linked operations
                // object skips this step.
                if (_linkedPtzOperations?.IsInLinkedPtzMode ?? false)
                {
                    if (!displayIndicatorActionInvoked)
                    {
                        displayIndicatorAction?.Invoke();
                    }
                    _linkedPtzOperations.CenterLinkedCamerasOnPoint(absoluteCoords.X, absoluteCoords.Y, absoluteCoords.Z);
                }
            }
        }

        public Task ZoomToBox(ZoomToBoxData zoomData, int videoRotation)
        {
            return Task.CompletedTask;
        }

        // This tells center if it should move the linked PTZ cameras
        private bool MoveLinkedCameras(CenterOnPointMode mode, SubCell subCell)
        {
            if (mode == CenterOnPointMode.CenterLinkedCamerasOnly || mode == CenterOnPointMode.CenterAllCameras)
            {
                return subCell == SubCell.Top;
            }

            return mode == CenterOnPointMode.CenterCamerasInBoard;
        }
        
        // This tells center if it should move the immersive camera
        private bool MoveImmersiveCamera(CenterOnPointMode mode, SubCell subCell)
        {
            return mode == CenterOnPointMode.CenterAllCameras;
        }

        public async Task ZoomAbsolute(int z)
        {
            var immersiveZ = ConvertToImmersiveValue(z, _inputZoomLimit, _limits.Z);
            // The current X and Y are read back so that only the zoom changes. A failed read
            // throws ImmersivePtzException.
            var absoluteCoordsResult =
                await _operations.GetAbsoluteCoordinates(SubCell.Bottom).RequireOrFail<Coordinates, ImmersivePtzException>();

            await _operations.SetAbsoluteCoords(absoluteCoordsResult.X, absoluteCoordsResult.Y, immersiveZ,
                SubCell.Bottom);
        }

        public Task Iris(int? irisAbsolute, int? irisVelocity)
        {
            return Task.CompletedTask;
        }

        public Task Focus(int? focusAbsolute, int? focusVelocity)
        {
            return Task.CompletedTask;
        }

        public Task<ISet<IPreset>> GetPtzPresetsAsync()
        {
            return _presetProvider.GetPtzPresetsAsync();
        }

        public Task<bool> HasAddPresetPermission()
        {
            return _presetProvider.HasAddPresetPermission();
        }

        public async Task<bool> AddPreset(int index)
        {
            // Permission is checked first, and without it the provider is never called.
            return await HasAddPresetPermission() && await _presetProvider.AddPreset(index);
        }

        public Task<bool> HasAddDigitalPresetPermission()
        {
            return _presetProvider.HasAddDigitalPresetPermission();
        }

        public async Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null)
        {
            return await HasAddDigitalPresetPermission() && await _presetProvider.AddDigitalPreset(name, x, y, z, description);
        }

        public Task<ISet<IPreset>> GetPtzPatternsAsync()
        {
            // Immersive cameras do not support patterns
            return Task.FromResult((ISet<IPreset>)new HashSet<IPreset>());
        }

        public Task<bool> HaltPatterns()
        {
            // Immersive cameras do not support patterns
            return Task.FromResult(false);
        }

        /// <summary>
        /// Tells the ImmersivePtzAdapter to re-pull the PTZ presets/patterns.
        /// </summary>
        /// <returns></returns>
        public Task RefreshPresetsAndPatterns()
        {
            // Presets and patterns are refreshed every time the user opens up the PTZ flyout menu. 
            return Task.CompletedTask;
        }

        public Task Connect()
        {
            // The order is mirrored with Disconnect, so listeners get Connected before size and
            // position changes are tracked, and tracking stops before they get Disconnected.
            OnConnected();
            _operations.SubscribeToSizeAndPositionChanges();
            return Task.CompletedTask;
        }

        public Task Disconnect()
        {
            _operations.UnsubscribeFromSizeAndPositionChanges();
            OnDisconnected();
            return Task.CompletedTask;
        }

        public bool CanLock => false;

        public bool IsZoomToBoxAvailable => false;

        public Task Lock(TimeSpan? expireTime)
        {
            return Task.CompletedTask;
        }

        public Task Unlock()
        {
            return Task.CompletedTask;
        }

        public Task<ILockState> GetLockState()
        {
            // There is no lock support, so callers receive null rather than a lock state.
            return Task.FromResult((ILockState)null);
        }


        public Task<bool> HasTriggerPresetPermission() => Task.FromResult(false);

        public Task TriggerPreset(int index)
        {
            return Task.CompletedTask;
        }

        private void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ImmersivePtzException : Exception
    {
        public ImmersivePtzException()
        {
        }
    }
}
