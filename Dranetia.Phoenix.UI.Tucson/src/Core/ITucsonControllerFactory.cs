using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Builds the controller of one video tile: the video and overlay handlers, the source router that
    /// watches the tile's element, and the playback controller.
    /// </summary>
    public interface ITucsonControllerFactory
    {
        /// <summary>The hub that the tiles' stream timestamps are published on.</summary>
        ITimestampProvider TimestampProvider { get; }

        /// <summary>A controller for a camera tile: the first data interface is the stream, the second its lower-quality stream.</summary>
        Task<ITucsonController> Create(ICreationMonitor<IElement> elementCreationMonitor, IReadOnlyList<ISerDataInterface> dataInterfaces,
            PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration);

        /// <summary>A controller for an exported clip played by the export player.</summary>
        ITucsonController CreateForExportPlayer(ICreationMonitor<IElement> elementCreationMonitor, VideoEndPoint endPoint,
            PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration);

        /// <summary>Disposes every controller this factory made that is still alive.</summary>
        Task DisposeAsync();
    }
}
