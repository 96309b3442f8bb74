using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    /// <summary>
    /// Pulls a source as JPEG frames over the video server's MJPEG data session on the source's MJPEG interface: the
    /// session is made when the first play or pull address asks for it, at the tile's play request, and follows each
    /// later one (live, or a time and speed); the decoder pulls the frames from the interface's address.
    /// </summary>
    public class JpegPullController : IJpegPullController
    {
        private readonly ISerDataInterface _dataInterface;
        private readonly SemaphoreSlim _sessionLock = new SemaphoreSlim(1, 1);
        private ISerDataSession _session;
        private PlayParameter _lastPlay;

        public JpegPullController(ISerDataInterface dataInterface, PlayParameter playParameter)
        {
            _dataInterface = dataInterface;
            _lastPlay = playParameter?.Copy();
        }

        private async Task<ISerDataSession> GetSession()
        {
            await _sessionLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (_session == null)
                {
                    // The pictures are made at the interface's width, with its overlays.
                    var session = await _dataInterface.CreateMjpegDataSession(new SerNewMjpegDataSession
                    {
                        XResolution = (int)(_dataInterface.XResolution ?? 0),
                        Overlays = _dataInterface.Overlays?.ToList(),
                    }).ConfigureAwait(false);
                    if (_lastPlay != null)
                    {
                        await Follow(session, _lastPlay).ConfigureAwait(false);
                    }

                    _session = session;
                }

                return _session;
            }
            finally
            {
                _sessionLock.Release();
            }
        }

        public async Task Play(PlayParameter param)
        {
            _lastPlay = param.Copy();
            await Follow(await GetSession().ConfigureAwait(false), param).ConfigureAwait(false);
        }

        private static async Task Follow(ISerDataSession session, PlayParameter param)
        {
            if (param.IsLive())
            {
                await session.GoLiveAsync().ConfigureAwait(false);
                return;
            }

            session.Time = param.Anchor.ToDateTimeUtc();
            session.Speed = param.Speed;
            await session.SaveAsync().ConfigureAwait(false);
        }

        public async Task<string> FramePullUri()
        {
            await GetSession().ConfigureAwait(false);
            return _dataInterface.EndPoint;
        }

        /// <summary>A gap in the recording has no frames to pull: the session ends, and leaving the gap resets the stream.</summary>
        public Task EnterGap() => StopSession();

        public async Task StopSession()
        {
            ISerDataSession session;
            await _sessionLock.WaitAsync().ConfigureAwait(false);
            try
            {
                session = _session;
                _session = null;
            }
            finally
            {
                _sessionLock.Release();
            }

            if (session != null)
            {
                await session.DeleteAsync().ConfigureAwait(false);
            }
        }

        /// <summary>The server refused a pull (its session ended): a new session takes up the last play request.</summary>
        public async Task OnErrorDuringFramePull(HttpErrorMessage jpegMessage)
        {
            Log.Warn($"JPEG pull failed ({jpegMessage.Reason}): starting a new session.");
            await StopSession().ConfigureAwait(false);
            await GetSession().ConfigureAwait(false);
        }

        public void Dispose()
        {
            StopSession().RunAsync();
        }
    }
}
