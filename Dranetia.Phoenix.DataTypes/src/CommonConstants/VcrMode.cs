namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>The playback mode of a cell or of the export player.</summary>
    public enum VcrMode
    {
        NotSet,
        Invalid,
        Unavailable,
        Live,
        LiveVcrMode,
        Playback,
        Recorded,
        Investigate,
        Play,
        Playing,
        PLAY = Play,
        Pause,
        Paused,
        PAUSE = Pause,
        PAUSED = Paused,
        Stop,
        Reverse,
        Rewind,
        FastForward,
        FastReverse,
        StepForward,
        StepBackward,
        StepByFrameForward,
        StepByFrameBackward,
        VCR_MODE_FORWARD = Play,
        VCR_MODE_PAUSE = Pause
    }
}
