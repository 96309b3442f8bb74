using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Tucson.Transport;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// The point with the VideoRegistrar is to allow the IVideoSource to be oblivious to different video sink mechanisms
    /// </summary>
    public class VideoRegistrar<T> : IRegistrar where T:VideoHandlerBase
    {
        private readonly T _videoHandler;
        public VideoRegistrar(T videoHandler)
        {
            _videoHandler = videoHandler;
        }

        /// <summary>
        /// The id argument is ignored. A source that is not IImageable throws instead of returning
        /// a faulted task.
        /// </summary>
        public Task RegisterAsync(IElement source, int id)
        {
            if (source is IImageable imageableSource)
                return _videoHandler.SetImageable(imageableSource);

            throw new ArgumentException($"Source element must be {nameof(IImageable)}.");
        }

        /// <summary>
        /// Does nothing, so any sink set by RegisterAsync stays attached to the handler.
        /// </summary>
        public void UnRegister(IElement source)
        {
        }
    }
}
