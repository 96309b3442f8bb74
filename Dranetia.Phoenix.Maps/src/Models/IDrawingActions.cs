using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// The server calls that change one drawing (map) and its markers; each returns whether the server took it.
    /// </summary>
    public interface IDrawingActions
    {
        Task<bool> UpdateDrawingName(string name);

        Task<bool> SetImage(string filePath, DrawingImageType imageType);

        Task<bool> Delete();

        Task<IList<MapMarkerModel>> GetMarkers();

        Task<bool> AddMarker(MapMarkerModel marker);

        Task<bool> UpdateMarker(MapMarkerModel marker);

        Task<bool> DeleteMarker(MapMarkerModel marker);

        void PopulateDefaultSettings(ISerMapSettings settings);

        Task UpdateDefaultSettings(ISerMapSettings settings);
    }
}
