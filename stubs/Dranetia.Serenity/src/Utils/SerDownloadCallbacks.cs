// Stand-in for the video server's client SDK (Dranetia.Serenity): what a download reports to its caller.
namespace Dranetia.Serenity.Utils
{
    using System;
    using System.Threading;

    public class SerDownloadCallbacks
    {
        public SerDownloadCallbacks(Action<long> progressChanged, Action<bool, string> completed, CancellationTokenSource cancellation)
        {
            ProgressChanged = progressChanged;
            Completed = completed;
            Cancellation = cancellation;
        }

        /// <summary>Called with the bytes received so far.</summary>
        public Action<long> ProgressChanged { get; }

        /// <summary>Called once at the end: whether the download was cancelled, and a message for the user on failure.</summary>
        public Action<bool, string> Completed { get; }

        public CancellationTokenSource Cancellation { get; }
    }
}
