/*
 * Declares asynchronous operations on a SQLite file given by its path. They list the layers in a
 * named table and remove given layers, shrink the file, read camera points as markers, and read
 * camera features with camera numbers from the named layers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Sqlite.Types;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite
{
    public interface ISqlite
    {
        Task<List<string>> GetLayers(string dbPath, string tableName);

        Task<bool> RemoveLayers(string dbPath, string tableName, List<string> layers);

        Task<bool> Shrink(string dbPath);

        Task<List<SerNewMarker>> GetMarkersFromCameraPoints(string dbPath);
        Task<List<FeatureData>> GetCamerasWithCameraNumbers(string dbPath, params string[] layerNames);
    }
}
