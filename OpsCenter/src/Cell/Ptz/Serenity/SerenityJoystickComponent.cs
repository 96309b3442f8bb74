/*
 * Turns joystick axis values into PTZ velocity commands for one cell, first rotating x and y to
 * match the video rotation. Each call fetches the adapter from the provider's direct path and
 * builds a velocity from the adapter's limits. The velocity is sent only when it is not empty. The
 * last sent velocity is kept and combined with the next one unless more than five seconds have
 * passed since it was sent.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    using System;
    using System.Threading.Tasks;

    using Dranetia.Phoenix.DataTypes.Ptz;
    using Dranetia.Phoenix.DataTypes.Video;
    using Dranetia.Phoenix.Interfaces.Ptz;
    using Dranetia.Phoenix.UI.Cell.Ptz.Components;

    public class SerenityJoystickComponent : PtzComponentBase, IJoystickComponent
    {
        /// <summary>
        /// Null until the first velocity is sent; replaced only after a PTZ call completes.
        /// </summary>
        private PtzVelocity _lastSentVelocity = null;
        private readonly TimeSpan _thresholdToSend = TimeSpan.FromSeconds(5);

        public SerenityJoystickComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId)
            : base(ptzAdapterProvider, cellId)
        {
        }

        public VideoRotation Rotation { get; set; }

        public virtual Task HandleJoystickData(int x, int y, int z, int u)
        {
            return this.PerformPtzActionAndRespondToException(
                async () =>
                    {
                        if (this.Rotation != VideoRotation.NoRotation)
                        {
                            var rotatedValues = this.ApplyRotation(x, y);
                            x = rotatedValues.Item1;
                            y = rotatedValues.Item2;
                        }

                        var ptzAdapter = await this.PtzAdapterProvider.GetPtzAdapterDirect();
                        if (ptzAdapter == null)
                        {
                            // With no adapter the call ends silently without sending anything.
                            return;
                        }

                        var velocityToSend = new PtzVelocity(ptzAdapter.Limits, x, y, z);
                        // This branch also runs on the first call: with no velocity sent yet, the
                        // threshold test returns false, so the previous velocity passed in is
                        // null.
                        if (!this.IsLastSentTimeGreaterThanThreshold())
                        {
                            velocityToSend.UpdateVelocityFromPrevious(this._lastSentVelocity);
                        }
                        
                        // An empty velocity returns without sending and without replacing the last
                        // sent one.
                        if (velocityToSend.IsEmpty)
                        {
                            return;
                        }
                        
                        await ptzAdapter.PTZ(velocityToSend.VelocityX, velocityToSend.VelocityY, velocityToSend.VelocityZ);
                        this._lastSentVelocity = velocityToSend;
                    });
        }

        private bool IsLastSentTimeGreaterThanThreshold()
        {
            return this._lastSentVelocity != null && DateTime.Now - this._lastSentVelocity.SentTime > this._thresholdToSend;  
        }

        /// <summary>
        /// For example, with Rotation90, x = 10 and y = 0 become (0, 10); with Rotation270 they
        /// become (0, -10). Any value other than the four rotations throws.
        /// </summary>
        private Tuple<int, int> ApplyRotation(int x, int y)
        {
            // Remapping the x and y coordinates in respect to the 
            // rotation module. That enables the rotation aware
            // behavior that we would like to have for joystick movements.
            switch (this.Rotation)
            {
                case VideoRotation.NoRotation:
                    return new Tuple<int, int>(x, y);
                case VideoRotation.Rotation90:
                    return new Tuple<int, int>(-y, x);
                case VideoRotation.Rotation180:
                    return new Tuple<int, int>(-x, -y);
                case VideoRotation.Rotation270:
                    return new Tuple<int, int>(y, -x);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
