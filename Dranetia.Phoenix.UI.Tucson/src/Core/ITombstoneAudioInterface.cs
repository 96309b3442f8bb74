using global::Common;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Common interface for a legacy tombstone audio player. Encapsulates driving the streaming
    /// component out of the package -- a dependency of the AudioDecoder class.
    /// </summary>
    public interface ITombstoneAudioInterface
    {
        /// <summary>
        /// Performs the play request on the audio controller
        /// </summary>
        /// <param name="audioUrl">Where to stream from</param>
        /// <param name="playState">The mode in which to stream</param>
        /// <param name="forceTcp">Whether to use the TCP networking option</param>
        /// <returns>the stream handle for future commands to the controller</returns>
        uint AudioAdd(string audioUrl, PlayState playState, bool forceTcp);

        /// <summary>
        /// Ends audio streaming indicated by the provided handle
        /// </summary>
        /// <param name="streamHandle"></param>
        void AudioDelete(uint streamHandle);

        /// <summary>
        /// Reads the current status of the audio controller.
        /// </summary>
        AudioStatus GetStatus();
    }
}
