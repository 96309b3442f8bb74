/*
 * Reports the result of adding audio: a status kept by ResponseBase plus an optional new audio
 * handle, which the constructor demands whenever the status is SUCCESS.
 */
using elnoVex.utils;
using Functional.Option;


namespace elnoVex.Responses {
    public class AudioAddResponse : ResponseBase {
        public AudioAddResponse(Status result) : this(result, default(Option<uint>)) {}
        public AudioAddResponse(Status result, Option<uint> newAudioHandle) : base(result) {
            // Only SUCCESS is checked; any other status may carry or omit a handle.
            if ((result == Status.SUCCESS) && !newAudioHandle.HasValue)
                throw new System.ArgumentException("AudioAddResponse must have a valid audio handle if it succeeded.");

            this._newAudioHandle = newAudioHandle;
        }

        private readonly Option<uint> _newAudioHandle;
        public Option<uint> NewAudioHandle => this._newAudioHandle;
    }
}
