// Stand-in for the video server's client SDK (Dranetia.Serenity): what a PTZ controller's PtzStarted/PtzStopped
// events carry.
namespace Dranetia.Serenity.Interfaces
{
    using System;

    public class PtzEventArgs : EventArgs
    {
        public PtzEventArgs(DateTime eventTime)
        {
            EventTime = eventTime;
        }

        /// <summary>When the camera started or stopped moving.</summary>
        public DateTime EventTime { get; }
    }
}
