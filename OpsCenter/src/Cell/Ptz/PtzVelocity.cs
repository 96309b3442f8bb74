/*
 * Holds one PTZ velocity command and decides which of its axes are worth sending compared with the
 * last command sent. The limits constructor scales joystick x, y and z from -1000..1000 into the
 * camera's velocity ranges, keeps them as JoystickVelocity values and copies them into the
 * nullable Velocity values. UpdateVelocityFromPrevious then sets axes to null that have not
 * changed enough, so null means "do not send this axis" and IsEmpty means nothing is left to send.
 * CompareToOther reports the same differences as flags. Pan and tilt changes are measured as a
 * percentage of the two values' mean.
 */
using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Ptz;
using Dranetia.Phoenix.Interfaces.Units;
using Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick;
using Dranetia.Serenity.Transport;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    public class PtzVelocity
    {
        /// <summary>
        /// Minimum relative change, in percent, for a pan or tilt value to count as different.
        /// </summary>
        const int DeltaXThresholdPercent = 5;
        const int DeltaYThresholdPercent = 5;
        /// <summary>
        /// Expressed as a fraction of full joystick deflection, so 0.2 becomes 200 on the
        /// -1000..1000 scale.
        /// </summary>
        const double ZOOM_THRESHOLD = 0.2;

        /// <summary>
        /// Raw joystick inputs kept for the zoom-threshold checks; only the limits constructor sets
        /// them, otherwise they stay 0.
        /// </summary>
        int currentX;
        int currentY;
        int currentZ;

        DateTime _sentTime;

        /// <summary>
        /// Takes ready-made velocities; the JoystickVelocity properties and raw inputs stay 0.
        /// </summary>
        public PtzVelocity(int? velocityX, int? velocityY, int? velocityZ)
        {
            VelocityX = velocityX;
            VelocityY = velocityY;
            VelocityZ = velocityZ;
        }

        public PtzVelocity(ILimits limits, int x, int y, int z)
        {
            if (limits.IsNull())
            {
                throw new ArgumentNullException(nameof(limits));
            }

            currentX = x;
            currentY = y;
            currentZ = z;

            var minVZ = limits.VZ.Min();
            var maxVZ = limits.VZ.Max();

            // Cameras whose zoom only knows stop and one speed in each direction
            // get the joystick value snapped to the nearer limit.
            if (minVZ == -1 && maxVZ == 1)
            {
                // With limits -1 and 1 the midpoint is 0, so only a centred stick keeps zoom at 0.
                double average = (minVZ + maxVZ) / 2d;

                if (currentZ != average)
                {
                    // Snaps to whichever limit is nearer. Example: z = 300 gives 301 against -299,
                    // so the result is 1; z = -300 gives -299 against 301, so the result is -1.
                    if ((currentZ - minVZ) < (maxVZ - currentZ))
                        currentZ = minVZ;
                    else
                        currentZ = maxVZ;
                }

                JoystickVelocityZ = currentZ;
            }
            else
            {
                // Zoom ranges other than -1..1 are scaled linearly like pan and tilt.
                JoystickVelocityZ = JoystickDataBase.ConvertJoystickValueToCameraValue(currentZ, -1000, 1000, limits.VZ.Min(), limits.VZ.Max());
            }

            var pan = JoystickDataBase.ConvertJoystickValueToCameraValue(currentX, -1000, 1000, limits.VX.Min(), limits.VX.Max());
            var tilt = JoystickDataBase.ConvertJoystickValueToCameraValue(currentY, -1000, 1000, limits.VY.Min(), limits.VY.Max());

            // On Serenity version four or later the scaled pan and tilt are used directly;
            // otherwise they pass through NonLinearCameraCurveHack.ApplyHack with the axis
            // maximum.
            if (SerCoreSupportedVersion.IsSerenityVersionFourOrGreater())
            {
                JoystickVelocityX = pan;
                JoystickVelocityY = tilt;
            }
            else
            {
                JoystickVelocityX = NonLinearCameraCurveHack.ApplyHack(pan, limits.VX.Max());
                JoystickVelocityY = NonLinearCameraCurveHack.ApplyHack(tilt, limits.VY.Max());
            }

            // All three axes start as sendable; only UpdateVelocityFromPrevious sets them to null.
            VelocityX = JoystickVelocityX;
            VelocityY = JoystickVelocityY;
            VelocityZ = JoystickVelocityZ;
            // Stamped with local time at construction.
            SentTime = DateTime.Now;            
        }

        public int JoystickVelocityX { get; private set; }
        public int JoystickVelocityY { get; private set; }
        public int JoystickVelocityZ { get; private set; }

        public int? VelocityX { get; private set; }
        public int? VelocityY { get; private set; }
        public int? VelocityZ { get; private set; }

        /// <summary>
        /// True once every axis has been set to null, meaning there is nothing to send.
        /// </summary>
        public bool IsEmpty => !VelocityX.HasValue && !VelocityY.HasValue && !VelocityZ.HasValue;
      
        public DateTime SentTime
        {
            get { return _sentTime; }
            private set
            {
                _sentTime = value;
            }
        }

        public void UpdateVelocityFromPrevious(PtzVelocity lastSentVelocity)
        {
            // With no previous command, every axis is sent.
            if (lastSentVelocity.IsNull())
            {
                return;
            }

            //if our previous velocity wasn't a stop and our current velocity is 0, we should send this next stop command.
            if (!lastSentVelocity.IsZero() && IsZero())
            {
                // Returning here keeps all three axes set, so the full stop reaches the camera.
                return;
            }

            //zoom should be treated special and never set control to null if the control is not null
            //This logic treats the special case where zoom is pushed from 0 to a range and has to immediately have X and Y set to 0 (and null)
            if (lastSentVelocity.JoystickVelocityZ == 0 && JoystickVelocityZ == 0)
            {
                // Zoom idle before and now, so no zoom value is sent.
                VelocityZ = null;
            }
            // When zoom starts from rest, pan and tilt are dropped if both are 0, or if either raw
            // x or y is 200 or less. Example: x 150 and y 900 send zoom only.
            if ((lastSentVelocity.JoystickVelocityZ == 0 && JoystickVelocityZ != 0) && (VelocityX == 0 && VelocityY == 0 || !(IsGreaterThanZoomThreshold(currentX) && IsGreaterThanZoomThreshold(currentY))))
            {
                VelocityX = null;
                VelocityY = null;
            }
            // An unchanged zoom speed is not sent again.
            if (VelocityZ != null && lastSentVelocity.JoystickVelocityZ == JoystickVelocityZ)
            {
                VelocityZ = null;
            }
            // A small X change is dropped unless it moves to or from zero. Example: previous 40,
            // new 41 gives 1 / 40.5 * 100, about 2.5%, which is under 5, so X is set to null.
            if (VelocityX != null && !IsDeltaXGreaterThanRequired(lastSentVelocity))
            {
                if (JoystickVelocityX == 0 && lastSentVelocity.JoystickVelocityX != 0 || JoystickVelocityX != 0 && lastSentVelocity.JoystickVelocityX == 0)
                {
                    //This is a special case for zoom where we need to send one 0,0 to stop it (assuming it just went to 0,0)
                }
                else
                {
                    VelocityX = null;
                }
            }

            // Same rule as for X, applied to tilt.
            if (VelocityY != null && !IsDeltaYGreaterThanRequired(lastSentVelocity))
            {
                if (JoystickVelocityY == 0 && lastSentVelocity.JoystickVelocityY != 0 || JoystickVelocityY != 0 && lastSentVelocity.JoystickVelocityY == 0)
                {
                    //This is a special case for zoom where we need to send one 0,0 to stop it (assuming it just went to 0,0)
                }
                else
                {
                    VelocityY = null;
                }
            }
        }

        public VelocityComparisonResult CompareToOther(PtzVelocity lastSentVelocity)
        {
            // Zero means no axis differs.
            VelocityComparisonResult result = 0;

            if (lastSentVelocity.IsNull())
            {
                // With nothing sent before, every axis counts as different.
                result = VelocityComparisonResult.Completely;
                return result;
            }

            // Plain assignment is enough here because result is still zero; Y and Z are OR-ed in
            // below.
            if (IsDeltaXGreaterThanRequired(lastSentVelocity) || (JoystickVelocityX == 0 && lastSentVelocity.JoystickVelocityX != 0 || JoystickVelocityX != 0 && lastSentVelocity.JoystickVelocityX == 0))
            {
                result = VelocityComparisonResult.DifferentX;
            }

            if (IsDeltaYGreaterThanRequired(lastSentVelocity) || (JoystickVelocityY == 0 && lastSentVelocity.JoystickVelocityY != 0 || JoystickVelocityY != 0 && lastSentVelocity.JoystickVelocityY == 0))
            {
                result |= VelocityComparisonResult.DifferentY;
            }

            // Any zoom difference, however small, counts.
            if (lastSentVelocity.JoystickVelocityZ != JoystickVelocityZ)
            {
                result |= VelocityComparisonResult.DifferentZ;
            }

            return result;
        }

        public override string ToString()
        {
            // The timestamp is the moment of formatting, not SentTime.
            return $"{DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt")} :: velocityX : {VelocityX}   velocityY : {VelocityY}    velocityZ : {VelocityZ}";
        }

        public bool IsZero()
        {
            // An axis counts as zero when it is null or 0, so an empty velocity is also zero.
            return (VelocityX.IsNullOrValue(0) && VelocityY.IsNullOrValue(0) && VelocityZ.IsNullOrValue(0));
        }

        bool IsDeltaXGreaterThanRequired(PtzVelocity lastSentVelocity)
        {
            // Relative change against the mean of the two values, in percent.
            float avg = (lastSentVelocity.JoystickVelocityX + JoystickVelocityX) / 2.0f;
            return Math.Abs(((JoystickVelocityX - lastSentVelocity.JoystickVelocityX) / avg) * 100) > DeltaXThresholdPercent;
        }

        bool IsDeltaYGreaterThanRequired(PtzVelocity lastSentVelocity)
        {
            float avg = (lastSentVelocity.JoystickVelocityY + JoystickVelocityY) / 2.0f;
            return Math.Abs(((JoystickVelocityY - lastSentVelocity.JoystickVelocityY) / avg) * 100) > DeltaYThresholdPercent;
        }

        public bool IsGreaterThanZoomThreshold(int XorY)
        {
            double ZOOM_THRESHOLD_CUSTOM = ZOOM_THRESHOLD * 1000; //This will weight the zoom threshold based on the actual joystick limit.
            // Example: a value of 200 returns false and 201 returns true, in either direction.
            if (Math.Abs(XorY) > ZOOM_THRESHOLD_CUSTOM)
            {
                return true;
            }
            return false;
        }
    }
}
