using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading.Tasks;
using TimeoutException = System.TimeoutException;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Handles bookkeeping for managing requests for element data and passing their responses.
    /// </summary>
    public class VideoElementDataManager
    {
        private readonly ConcurrentDictionary<string, VideoElementDataRequest> _pendingRequests;

        /// <summary>
        /// Initializes a new <see cref="VideoElementDataManager"/> type.
        /// </summary>
        public VideoElementDataManager()
        {
            _pendingRequests = new ConcurrentDictionary<string, VideoElementDataRequest>();
        }

        /// <summary>
        /// Waits for a response for a request with <paramref name="requestId"/>.
        /// </summary>
        public Task<Response> WaitForResponse(string requestId)
        {
            var request = new VideoElementDataRequest();
            // A duplicate id keeps the earlier request; the new task returned is never completed
            // by a response or timeout.
            if (!_pendingRequests.TryAdd(requestId, request))
            {
                Log.WarnFormat1("Could not wait for response from request {0}.", requestId);
            }

            return request.Task;
        }

        /// <summary>
        /// Passes to the proper handler on receipt of a response from the application.
        /// </summary>
        public void OnReceivedResponse(byte[] responseBytes)
        {
            try
            {
                // Parse failures are logged and swallowed, so the waiting request is left to its
                // timeout.
                var response = Response.ParseFrom(responseBytes);
                OnReceivedResponse(response);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to deserialize response.", ex);
            }
        }

        public void OnTimeout(string requestId)
        {
            if (!_pendingRequests.TryRemove(requestId, out var request))
            {
                Log.WarnFormat1("Could not find matching request {0} to set as timed out..", requestId);
                return;
            }

            // A timed-out request's task ends as canceled, so awaiting callers get a
            // TaskCanceledException rather than a result.
            request.SetCanceled();
        }

        private void OnReceivedResponse(Response response)
        {
            // A response arriving after a timeout finds no entry and is dropped with a warning.
            if (!_pendingRequests.TryRemove(response.Id, out var request))
            {
                Log.WarnFormat1("Could not find matching request {0}. It may have timed out waiting for a response.", response.Id);
                return;
            }

            request.TrySetResult(response);
        }
    }

    /// <summary>
    /// A pending request that records how long ago it was created.
    /// </summary>
    public class VideoElementDataRequest : TaskCompletionSource<Response>
    {
        private readonly Stopwatch _ageCounter;

        public TimeSpan Age => _ageCounter.Elapsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoElementDataRequest"/> class.
        /// </summary>
        public VideoElementDataRequest()
        {
            _ageCounter = Stopwatch.StartNew();
        }
    }
}
