// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    public class SerPlaybackState : ISerPlaybackState
    {
        public SerPlaybackState()
        {
        }

        /// <summary>A state in the given mode at the timestamp, showing the range around it.</summary>
        public SerPlaybackState(Dranetia.Phoenix.Common.Constants.VcrMode vcrMode, double speed, System.DateTime timestamp,
            System.DateTime startRange, System.DateTime endRange, double playbackScopeInMinutes)
        {
            VcrMode = vcrMode;
            Speed = speed;
            Timestamp = timestamp;
            StartRange = startRange;
            EndRange = endRange;
            PlaybackScopeInMinutes = playbackScopeInMinutes;
        }

        public object Clone() => MemberwiseClone();

        public System.DateTime EndRange { get; set; }

        public bool IsMultiTabSyncMode { get; set; }

        public double PlaybackScopeInMinutes { get; set; }

        public Dranetia.Phoenix.DataTypes.Streaming.PlayParameter PlayParameter { get; set; }

        public double Speed { get; set; }

        public System.DateTime StartRange { get; set; }

        public System.DateTime Timestamp { get; set; }

        public Dranetia.Phoenix.Common.Constants.VcrMode VcrMode { get; set; }

        /// <summary>A state with nothing set: live, no range.</summary>
        public static ISerPlaybackState GetDefault() => new SerPlaybackState();
    }
}
