// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Resources;

    public interface ISerDrawing
    {
        Task<ISerMarker> AddMarker(SerNewMarker newMarker);

        Dranetia.Serenity.Interfaces.Custom.ISerMapSettings MapSettings { get; set; }

        Task<bool> DeleteAsync();

        Task<IList<ISerMarker>> GetMarkers(System.Func<Dranetia.Serenity.Utils.PageData<ISerMarker>, bool> pageCallback = null, bool arg1 = default);

        string ID { get; }

        DrawingImageType ImageType { get; }

        System.DateTime? LastModified { get; }

        string Name { get; set; }

        string Provider { get; set; }

        /// <summary>Where the server serves the drawing's image or geodatabase.</summary>
        string ImageUri { get; }

        Task Refresh();

        Task<bool> SaveAsync();

        Task<Dranetia.Serenity.Utils.SerenityResponse> SetImage(string filePath = default, DrawingImageType imageType = default);

        Task DownloadImage(string filePath);
    }
}
