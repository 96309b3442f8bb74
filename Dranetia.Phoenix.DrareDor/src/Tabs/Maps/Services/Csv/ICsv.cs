/*
 * Declares asynchronous CSV writers: one for map and camera data, with an optional map name and a
 * query result; one for system-wide data from all cameras.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv
{
    internal interface ICsv
    {
        Task<MapQueryResult> WriteCsv(IEnumerable<MapData> mapData, IEnumerable<CameraData> cameras, string mapName = "");
        Task WriteSystemCsv(IEnumerable<MapData> mapData, IEnumerable<CameraData> allCameras);
    }
}
