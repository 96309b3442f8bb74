using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>
    /// Where playback stands: at wall-clock time <see cref="Initiated"/> the stream was at
    /// <see cref="Anchor"/> and moves at <see cref="Speed"/> (0 is paused, 1 is real time).
    /// </summary>
    public interface IPlayParameter
    {
        Instant Anchor { get; }

        Instant Initiated { get; }

        double Speed { get; }

        bool IsLive();

        bool IsPaused();
    }
}
