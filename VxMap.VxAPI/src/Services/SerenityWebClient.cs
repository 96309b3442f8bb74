/*
 * Extends WebClient so that every request carries Serenity credentials and a five-minute timeout,
 * and so that downloads log their progress and completion. GetWebRequest is the hook the base
 * class calls for each request. The progress subscription created in the constructor lives until
 * Dispose.
 */
using System;
using System.Net;
using System.Reactive.Linq;
using System.Text;
using Common.Logging;
using VxMap.VxAPI.Models;

namespace VxMap.VxAPI.Services
{
    internal class SerenityWebClient : WebClient
    {
        private static readonly TimeSpan PROGRESS_CHANGE_MIN_LOG_INTERVAL = TimeSpan.FromSeconds(2);

        private readonly AuthModel _authModel;
        private readonly ILogger _logger;
        private readonly IDisposable _progressLogger;

        public SerenityWebClient(AuthModel authModel, ILogger logger)
        {
            _authModel = authModel;
            _logger = logger;

            // Sample emits only the latest progress event in each two-second window, so a burst of
            // progress callbacks produces at most one log line per interval.
            _progressLogger = Observable
                .FromEventPattern<DownloadProgressChangedEventHandler, DownloadProgressChangedEventArgs>(
                    handler => DownloadProgressChanged += handler,
                    handler => DownloadProgressChanged -= handler)
                .Sample(PROGRESS_CHANGE_MIN_LOG_INTERVAL)
                .Select(p => p.EventArgs)
                .Subscribe(LogBytesReceived);
        }

        private void LogBytesReceived(DownloadProgressChangedEventArgs e)
        {
            _logger.Log($"Download progress at {e.ProgressPercentage}%. Received {e.BytesReceived} out of {e.TotalBytesToReceive}.");
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest result = base.GetWebRequest(address);
            // Five minutes, i.e. 300000 milliseconds.
            result.Timeout = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;

            // A non-empty token is sent as a cookie; otherwise the user name and password are sent
            // as Base64 headers, so "abc" becomes "YWJj".
            if (_authModel.AuthToken.Length > 0)
            {
                result.Headers.Add(HttpRequestHeader.Cookie, $"auth_token={_authModel.GetInsecureAuthToken()}");
            }
            else
            {
                result.Headers.Add("X-Serenity-User", GetBase64(_authModel.UserName));
                result.Headers.Add("X-Serenity-Password", GetBase64(_authModel.GetInsecurePassword()));
            }

            return result;
        }

        protected override void OnDownloadDataCompleted(DownloadDataCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result throws when the download failed or was cancelled; the empty
                // catch absorbs that, so the finally block still raises the base event.
                _logger.Log($"Downloading data complete. Canceled={e.Cancelled} Error={e.Error} Bytes={e.Result.LongLength}.");
            }
            catch
            {
            }
            finally
            {
                base.OnDownloadDataCompleted(e);
            }
        }

        private string GetBase64(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        protected override void Dispose(bool disposing)
        {
            // Ends the progress subscription, which detaches the DownloadProgressChanged handler.
            _progressLogger.Dispose();
            base.Dispose(disposing);
        }
    }
}
