using System.Collections.Generic;
using Common;
using elnoVex;
using elnoVex.Responses;
using elnoVex.utils;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Phoenix.UI.Tucson.Extensions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Adds, deletes and lists audio streams through the tombstone interface, turning failed status
    /// into DecoderResponseException.
    /// </summary>
    public class TombstoneAudioInterface : ITombstoneAudioInterface
    {
        private readonly TombstoneResponseTranslator _responseTranslator;

        private readonly TombstoneInterface _tombstoneInterface;

        public TombstoneAudioInterface(TombstoneInterface tombstoneInterface)
        {
            _responseTranslator = new TombstoneResponseTranslator();
            _tombstoneInterface = tombstoneInterface;
        }

        /// <summary>
        /// This function requests the creation of a new audio stream in VxOE.
        /// </summary>
        /// <param name="audioUrl">
        /// A URL of the format &lt;protocol&gt;://&lt;source&gt;:&lt;port&gt;/&lt;path&gt;.
        /// E.g., udp://192.168.15.75:1234/stream.  The protocol must be one of the
        /// supported VxOE protocols (ptp, udp, vidp, rtsp).  If protocol is specified
        /// as ptp, the argument url specifies the camera address.  Include login
        /// credentials in the url if your camera requires them.
        /// </param>
        /// <param name="playState">Requested playback state. One of Common.PlayState.</param>
        /// <param name="forceTcp">True if Tcp should be forced for RTSP.</param>
        /// <returns>The handle stream handle for the new stream</returns>
        public uint AudioAdd(string audioUrl, PlayState playState, bool forceTcp)
        {
            var response = _tombstoneInterface.audioAdd(audioUrl, playState, forceTcp);

            // The handle is read only after success is confirmed, so a failed add throws instead
            // of reading a missing handle.
            ThrowIfResponseIsNotSuccessful(response.Result);

            return response.NewProcessHandle.Value;
        }

        /// <summary>
        /// This function requests the deletion of an audio stream in VxOE.
        /// </summary>
        /// <param name="streamHandle">The stream handle for the stream to be deleted</param>
        public void AudioDelete(uint streamHandle)
        {
            var response = _tombstoneInterface.audioDelete(streamHandle);
            ThrowIfResponseIsNotSuccessful(response);
        }

        /// <summary>
        /// Get the tombstone status, particularly a list of stream handles.
        /// </summary>
        /// <returns>AudioStatus</returns>
        public AudioStatus GetStatus()
        {
            var tombStatus = new TombstoneStatus();

            var response = _tombstoneInterface.getStatus(ref tombStatus);
            ThrowIfResponseIsNotSuccessful(response);

            return new AudioStatus(tombStatus.AudioHandleList);
        }

        private void ThrowIfResponseIsNotSuccessful(Status response)
        {
            if (response.IsSuccess())
            {
                return;
            }

            // The translated status becomes the exception content for callers.
            var translatedResponse = _responseTranslator.Translate(response);
            
            throw new DecoderResponseException(translatedResponse);
        }
    }

    /// <summary>
    /// A quick and dirty POCO for representing audio stream information
    /// provided by the vxoe tombstone.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{HandleList.Count} audio streams.")]
    public class AudioStatus
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="handleList">The handle list.</param>
        public AudioStatus(List<uint> handleList)
        {
            // A null list from the decoder becomes empty so HandleList is never null.
            HandleList = handleList ?? new List<uint>();
        }

        /// <summary>
        /// Gets the list of handles the decoder has open.
        /// </summary>
        /// <value>The handle list.</value>
        public List<uint> HandleList { get; private set; }
    }
}
