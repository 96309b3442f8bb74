/*
 * Reports the result of adding video: a status kept by ResponseBase plus an optional new video
 * handle, which the constructor demands whenever the status is SUCCESS.
 */
using elnoVex.utils;
using Functional.Option;


namespace elnoVex.Responses {
    public class VideoAddResponse : ResponseBase {
        public VideoAddResponse(Status result) : this(result, default(Option<uint>)) {}
        public VideoAddResponse(Status result, Option<uint> newVideoHandle) : base(result) {
            // Only SUCCESS is checked; any other status may carry or omit a handle.
            if ((result == Status.SUCCESS) && !newVideoHandle.HasValue)
                throw new System.ArgumentException("VideoAddResponse must have a valid video handle if it succeeded.");

            this._newVideoHandle = newVideoHandle;
        }

        private readonly Option<uint> _newVideoHandle;
        public Option<uint> NewVideoHandle => this._newVideoHandle;
    }
}
