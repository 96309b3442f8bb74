// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System;
    using System.Threading.Tasks;

    public interface ISerClip
    {
        string DataEncodingID { get; }

        IList<ISerDataInterface> DataInterfaces { get; }

        string DataStorageID { get; }

        string EndTime { get; }

        string Event { get; }

        string Framerate { get; }

        Task<System.Windows.Media.Imaging.BitmapSource> GetSnapShotAsync(System.DateTime thumbnailTime, int bookmarkThumbnailWidth);

        string MediaType { get; }

        string SourceDataStorageID { get; }

        string StartTime { get; }
    }
}
