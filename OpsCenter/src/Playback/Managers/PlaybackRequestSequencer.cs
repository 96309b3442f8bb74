/*
 * Runs playback requests one at a time on a dedicated background thread. Queuing a request cancels
 * the token that was given to the previous request. A request that has not started yet is
 * therefore skipped with OnCancelled, and one that is already running sees its token cancelled.
 * Dispose cancels the latest token and completes the subject, which disposes the subscription and
 * the scheduler.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class PlaybackRequestSequencer : IDisposable
    {
        private readonly ISubject<Tuple<CancellationToken, IPlaybackRequest>> _requestQueue;
        private readonly IDisposable _subscription;
        private readonly IDisposable _scheduler;
        private CancellationTokenSource _requestCancelationSource = new CancellationTokenSource();

        public PlaybackRequestSequencer() : this(new EventLoopScheduler(ThreadFactory))
        {
        }

        public PlaybackRequestSequencer(IScheduler scheduler)
        {
            // The scheduler is disposed on completion only if it implements IDisposable; the
            // default EventLoopScheduler does, which ends its thread.
            _scheduler = scheduler as IDisposable;
            _requestQueue = new Subject<Tuple<CancellationToken, IPlaybackRequest>>();
            // ObserveOn delivers the items one after another on the scheduler, and RunRequest
            // blocks until each request finishes, so requests never overlap.
            _subscription = _requestQueue.ObserveOn(scheduler).Subscribe(RunRequest, RequestQueueOnComplete);
        }

        public Task QueuePlaybackRequest(IPlaybackRequest request)
        {
            var requestToken = new CancellationTokenSource();
            Cancel();

            _requestCancelationSource = requestToken;
            _requestQueue.OnNext(
                Tuple.Create(requestToken.Token, request));

            // The caller gets the request's own task, and the request is responsible for
            // completing it, whether it runs or is cancelled.
            return request.Task;
        }

        public void Dispose()
        {
            Cancel();
            _requestQueue.OnCompleted();
        }

        private void RequestQueueOnComplete()
        {
            _subscription.Dispose();
            _scheduler?.Dispose();
        }

        private void RunRequest(Tuple<CancellationToken, IPlaybackRequest> requestPair)
        {
            try
            {
                var cancellationToken = requestPair.Item1;
                var request = requestPair.Item2;

                // Example: A is running when B is queued, which cancels A's token; C is queued
                // before B starts, which cancels B's token. B is then skipped with OnCancelled,
                // and C runs.
                if (cancellationToken.IsCancellationRequested)
                {
                    request.OnCancelled();
                    return;
                }

                // observeOn for this subject is the event loop dispatcher.  Only allow one playback request to run at any give time.
                request.Run(cancellationToken).Wait();
            }
            catch (Exception e)
            {
                // Wait wraps failures from Run in an AggregateException; catching it here keeps
                // the subscription alive, so later requests still run.
                Log.WarnException(e);
            }
        }

        private void Cancel()
        {
            _requestCancelationSource.Cancel();
        }

        private static Thread ThreadFactory(ThreadStart threadStart)
        {
            // A background thread does not keep the process alive if Dispose is never called.
            return new Thread(threadStart)
            {
                IsBackground = true,
                Name = "PlaybackRequestSequencer"
            };
        }
    }
}
