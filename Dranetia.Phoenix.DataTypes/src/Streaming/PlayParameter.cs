using System;
using Dranetia.Phoenix.Interfaces.Streaming;
using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>
    /// A play request for a stream: the stream time <see cref="Anchor"/> that playback had at
    /// wall-clock time <see cref="Initiated"/>, and the speed it moves at from there.
    /// </summary>
    public class PlayParameter : IPlayParameter
    {
        /// <summary>How far behind now playback may be and still count as close to live.</summary>
        public static readonly Duration CloseToLiveTolerance = Duration.FromSeconds(10);

        private bool _isLive;

        public PlayParameter()
        {
        }

        public PlayParameter(double speed, Instant anchor)
            : this(speed, anchor, SystemClock.Instance.GetCurrentInstant())
        {
        }

        public PlayParameter(double speed, Instant anchor, Instant initiated,
            DecoderOperation decoderOperation = DecoderOperation.Unspecified, double resumeSpeed = 1.0)
        {
            Speed = speed;
            Anchor = anchor;
            Initiated = initiated;
            RequestTime = initiated;
            DecoderOperation = decoderOperation;
            ResumeSpeed = resumeSpeed;
        }

        public PlayParameter(double speed, DateTime anchor, DateTime initiated,
            DecoderOperation decoderOperation = DecoderOperation.Unspecified, double resumeSpeed = 1.0)
            : this(speed, ToInstant(anchor), ToInstant(initiated), decoderOperation, resumeSpeed)
        {
        }

        public double Speed { get; set; }

        public Instant Anchor { get; set; }

        public Instant Initiated { get; set; }

        /// <summary>When the request was made (for call-up timing).</summary>
        public Instant RequestTime { get; set; }

        public DecoderOperation DecoderOperation { get; set; }

        /// <summary>The speed to go on with after a pause or a step.</summary>
        public double ResumeSpeed { get; set; }

        /// <summary>Live video, played at real time, the given buffer behind now.</summary>
        public static PlayParameter CreateLivePlayParameter(TimeSpan liveBuffer)
        {
            var now = SystemClock.Instance.GetCurrentInstant();
            return new PlayParameter(1.0, now - Duration.FromTimeSpan(liveBuffer), now) { _isLive = true };
        }

        public bool IsLive()
        {
            return _isLive;
        }

        public bool IsPaused()
        {
            return Speed.Equals(0d);
        }

        /// <summary>The stream time playback has reached by the clock's now.</summary>
        public Instant GetCurrentPlaybackTime(IClock clock = null)
        {
            if (IsPaused())
            {
                return Anchor;
            }

            var elapsed = (clock ?? SystemClock.Instance).GetCurrentInstant() - Initiated;
            return Anchor + Duration.FromTicks((long)(elapsed.BclCompatibleTicks * Speed));
        }

        public bool IsCloseToLive(IClock clock = null)
        {
            if (IsLive())
            {
                return true;
            }

            var now = (clock ?? SystemClock.Instance).GetCurrentInstant();
            return Speed > 0 && now - GetCurrentPlaybackTime(clock) <= CloseToLiveTolerance;
        }

        /// <summary>
        /// True when going from <paramref name="previous"/> to this request starts, stops or
        /// changes playback; false when both are paused (a step).
        /// </summary>
        public bool IsPlayTransitionNeeded(PlayParameter previous)
        {
            if (previous == null || IsPaused() != previous.IsPaused())
            {
                return true;
            }

            return !IsPaused() && !Speed.Equals(previous.Speed);
        }

        /// <summary>Takes over every value of <paramref name="other"/>.</summary>
        public void Update(PlayParameter other)
        {
            if (other == null)
            {
                return;
            }

            Speed = other.Speed;
            Anchor = other.Anchor;
            Initiated = other.Initiated;
            RequestTime = other.RequestTime;
            DecoderOperation = other.DecoderOperation;
            ResumeSpeed = other.ResumeSpeed;
            _isLive = other._isLive;
        }

        public PlayParameter MakeCopy()
        {
            return (PlayParameter)MemberwiseClone();
        }

        public PlayParameter Copy()
        {
            return MakeCopy();
        }

        public override string ToString()
        {
            return _isLive ? $"live at {Speed}x" : $"{Anchor} at {Speed}x (from {Initiated})";
        }

        private static Instant ToInstant(DateTime time)
        {
            return Instant.FromDateTimeUtc(time.Kind == DateTimeKind.Local
                ? time.ToUniversalTime()
                : DateTime.SpecifyKind(time, DateTimeKind.Utc));
        }
    }
}
