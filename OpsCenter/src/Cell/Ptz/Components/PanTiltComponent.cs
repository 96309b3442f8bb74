/*
 * Turns on-screen pan and tilt requests into continuous velocity commands on the cell's PTZ
 * adapter, allowing for how the video is rotated. Each public direction method passes four
 * candidate moves to ExecutePanTiltCommand, which picks one by the current Rotation. A request for
 * left on a rotated picture therefore moves the camera along whichever axis appears left on
 * screen. The chosen move fetches the cached adapter, reads the axis limit in that direction and
 * sends 75% of it as a velocity, while Stop sends zero on both axes. Every adapter call runs
 * through the base class's error handling with this component's ErrorConditions.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class PanTiltComponent : PtzComponentBase, IPanTiltComponent
    {
        /// <summary>
        /// Fraction of the adapter's velocity limit used for every pan or tilt move;
        /// GetVelocityPercent multiplies by it.
        /// </summary>
        private const Double PTZ_VELOCITY = 0.75;

        public PanTiltComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId)
            : base(ptzAdapterProvider, cellId)
        {
        }

        /// <summary>
        /// Read on each direction call, so a change applies to the next command without rebuilding
        /// the component; values other than the four handled cases make the direction methods throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public VideoRotation Rotation { get; set; }

        public virtual Task PanLeft()
        {
            // Arguments are ordered for 0, 90, 180 and 270 degrees: at 90 a left request tilts
            // down, at 180 it pans right, and at 270 it tilts up.
            return this.ExecutePanTiltCommand(this.PanLeftCore, this.TiltDownCore, this.PanRightCore, this.TiltUpCore);
        }

        public virtual Task PanRight()
        {
            // Mirror of PanLeft: at 90 degrees right becomes tilt up, at 180 pan left, and at 270
            // tilt down.
            return this.ExecutePanTiltCommand(this.PanRightCore, this.TiltUpCore, this.PanLeftCore, this.TiltDownCore);
        }

        public virtual Task TiltUp()
        {
            // Up maps to pan left at 90, tilt down at 180 and pan right at 270.
            return this.ExecutePanTiltCommand(this.TiltUpCore, this.PanLeftCore, this.TiltDownCore, this.PanRightCore);
        }

        public virtual Task TiltDown()
        {
            // Down maps to pan right at 90, tilt up at 180 and pan left at 270.
            return this.ExecutePanTiltCommand(this.TiltDownCore, this.PanRightCore, this.TiltUpCore, this.PanLeftCore);
        }

        public Task Stop()
        {
            // Uses the overload that falls back to ErrorConditions, so a failure here is handled
            // the same way as in the direction moves.
            return this.PerformPtzActionAndRespondToException(async () =>
                                                              {
                                                                  var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();
                                                                  // Zero on both axes halts pan and tilt together.
                                                                  await adapter.PTZ(0, 0);
                                                              });
        }

        private Task PanLeftCore()
        {
            return this.PerformPtzActionAndRespondToException(async () =>
                                                              {
                                                                  var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();

                                                                  // Check if cache had expired.
                                                                  if (adapter != null)
                                                                  {
                                                                      // The limit is read first as a nullable, so an axis
                                                                      // with no minimum sends nothing; only then is it
                                                                      // read as an Int32 for the velocity. A null adapter
                                                                      // likewise sends nothing, and the task completes
                                                                      // normally.
                                                                      if (adapter.Limits.VX.Min<Int32?>().HasValue)
                                                                      {
                                                                          Int32 velocity =
                                                                              this.GetVelocityPercent(adapter.Limits.VX.Min<Int32>());
                                                                          // Pan velocity goes in the first argument; the tilt
                                                                          // moves use the second argument instead.
                                                                          await adapter.PTZ(velocity);
                                                                      }
                                                                  }
                                                              }, this.ErrorConditions);
        }

        private Task PanRightCore()
        {
            return this.PerformPtzActionAndRespondToException(async () =>
                                                              {
                                                                  var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();

                                                                  // Check if cache had expired.
                                                                  if (adapter != null)
                                                                  {
                                                                      // Reads VX.Max, the opposite end of the pan range
                                                                      // from PanLeftCore's VX.Min.
                                                                      if (adapter.Limits.VX.Max<Int32?>().HasValue)
                                                                      {
                                                                          Int32 velocity =
                                                                              this.GetVelocityPercent(adapter.Limits.VX.Max<Int32>());
                                                                          await adapter.PTZ(velocity);
                                                                          Log.Debug("Keyboard data SENT.");
                                                                      }
                                                                  }
                                                              }, this.ErrorConditions);
        }

        private Task TiltUpCore()
        {
            return this.PerformPtzActionAndRespondToException(async () =>
                                                              {
                                                                  var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();

                                                                  // Check if cache had expired.
                                                                  if (adapter != null)
                                                                  {
                                                                      if (adapter.Limits.VY.Max<Int32?>().HasValue)
                                                                      {
                                                                          Int32 velocity =
                                                                              this.GetVelocityPercent(adapter.Limits.VY.Max<Int32>());
                                                                          // Tilt velocity is passed as the second argument,
                                                                          // with null for pan.
                                                                          await adapter.PTZ(null, velocity);
                                                                      }
                                                                  }
                                                              }, this.ErrorConditions);
        }

        private Task TiltDownCore()
        {
            return this.PerformPtzActionAndRespondToException(async () =>
                                                              {
                                                                  var adapter = await this.PtzAdapterProvider.GetPtzAdapterFromCache();

                                                                  // Check if cache had expired.
                                                                  if (adapter != null)
                                                                  {
                                                                      // Tilt down reads VY.Min, the other end of the range
                                                                      // from TiltUpCore's VY.Max.
                                                                      if (adapter.Limits.VY.Min<Int32?>().HasValue)
                                                                      {
                                                                          Int32 velocity =
                                                                              this.GetVelocityPercent(adapter.Limits.VY.Min<Int32>());
                                                                          await adapter.PTZ(null, velocity);
                                                                      }
                                                                  }
                                                              }, this.ErrorConditions);
        }

        /// <summary>
        /// Scales a limit by PTZ_VELOCITY and rounds with Convert.ToInt32, which sends halves to
        /// the nearest even number. A limit of 100 gives 75, -100 gives -75, 10 gives 7.5 which
        /// becomes 8, and 3 gives 2.25 which becomes 2. The sign is kept, so the direction comes
        /// from which end of the range was read.
        /// </summary>
        private Int32 GetVelocityPercent(Int32 limit)
        {
            return Convert.ToInt32(limit * PTZ_VELOCITY);
        }

        /// <summary>
        /// Invokes exactly one of the four delegates and returns its task; none is called until a
        /// case is chosen.
        /// </summary>
        private Task ExecutePanTiltCommand(Func<Task> defaultCommand, Func<Task> rotate90Command,
                                           Func<Task> rotate180Command, Func<Task> rotate270Command)
        {
            switch (this.Rotation)
            {
                case VideoRotation.Rotation0:
                    return defaultCommand();

                case VideoRotation.Rotation90:
                    return rotate90Command();

                case VideoRotation.Rotation180:
                    return rotate180Command();

                case VideoRotation.Rotation270:
                    return rotate270Command();

                default:
                    // Reached for any VideoRotation value other than the four right angles.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
