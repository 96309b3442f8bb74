namespace Dranetia.Phoenix.Interfaces.Streaming
{
    /// <summary>
    /// What a play request asks the decoder to do (Paused is another name of Pause).
    /// </summary>
    public enum DecoderOperation
    {
        Unspecified,
        Normal,
        Forward,
        Pause,
        StepForward,
        StepBackward,
        StepDuringPlay,
        Previous,
        Decode,
        DecodeReverse,
        Paused = Pause
    }
}
