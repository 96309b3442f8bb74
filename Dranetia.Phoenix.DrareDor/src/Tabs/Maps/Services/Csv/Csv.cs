/*
 * Writes two camera CSV reports on a thread-pool task. The per-map report pairs each camera number
 * found in a map with the matching camera's name and IP. The system report lists every camera with
 * the distinct names of the maps that contain it. Both build the whole file in a memory stream and
 * write it to disk in one call. The per-map file goes to the temp folder and its path and counts
 * come back in MapQueryResult, while the system file goes to the desktop and nothing is returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CsvHelper;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv
{

    class Csv : ICsv
    {
        public Task<MapQueryResult> WriteCsv(IEnumerable<MapData> mapData, IEnumerable<CameraData> cameras, string mapName = "")
        {
            // The ToArray calls run inside the lambda, so the input sequences are enumerated on
            // the worker thread.
            return Task.Run(() => WriteCsvImpl(mapData.ToArray(), cameras.ToArray(), mapName));
        }

        private MapQueryResult WriteCsvImpl(MapData[] mapData, CameraData[] cameras, string mapName = "")
        {
            MapQueryResult result = new MapQueryResult();
            // Counts map rows, so a camera number placed twice counts twice; the second count is
            // every camera passed in.
            result.MapCamerasFound = mapData.Count();
            result.MapAssociatedCamerasFound = cameras.Count();

            using (var memStream = new MemoryStream()) // Using a memory stream so we don't write the file to the hard disk until we're done.
            using (var writer = new StreamWriter(memStream))// This is done to support workstation where users can't write to cache directory
            using (var csv = new CsvWriter(writer))
            {
                // Removes every character invalid in a file name or path, e.g. "Floor 1/East"
                // becomes "Floor 1East". Regex.Escape keeps backslash and control characters
                // literal inside the character class.
                string invalidFileNameChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                Regex invalidFileNameRegex = new Regex($"[{Regex.Escape(invalidFileNameChars)}]");
                mapName = invalidFileNameRegex.Replace(mapName, string.Empty);

                csv.WriteField("Camera Numbers");
                csv.WriteField("Camera Names");
                csv.WriteField("Camera IPs");
                csv.WriteField("Found In VideoXpert");
                csv.WriteField("Layer Name");
                csv.WriteField("Block Name");
                csv.NextRecord();

                foreach (var data in mapData)
                {
                    // The first camera with a matching number wins. No match leaves name and IP
                    // blank and writes false under "Found In VideoXpert". The search is linear per
                    // row.
                    var camera = cameras.FirstOrDefault(cd => cd.Number == data.CameraNumber);

                    csv.WriteField(data.CameraNumber);
                    csv.WriteField(camera?.Name ?? string.Empty);
                    csv.WriteField(camera?.IP ?? string.Empty);
                    csv.WriteField(camera != null);
                    csv.WriteField(data.LayerName);
                    csv.WriteField(data.BlockName);
                    csv.NextRecord();
                }

                // CsvWriter buffers into the StreamWriter, which buffers into the stream; without
                // these flushes ToArray would miss the tail of the file.
                csv.Flush();
                writer.Flush();
                memStream.Flush();

                memStream.Position = 0;
                byte[] rawBytes = memStream.ToArray();
                // A blank name after stripping drops the segment, giving VxMapsReport-14.05.09.csv
                // instead of VxMapsReport-Lobby-14.05.09.csv.
                string outputMap = !string.IsNullOrWhiteSpace(mapName) ? $"-{mapName}" : string.Empty;

                // The name carries the time of day to the second only, and WriteAllBytes replaces
                // any file already at that path.
                result.CsvPath = Path.Combine(Path.GetTempPath(), $"VxMapsReport{outputMap}-{System.DateTime.Now.ToString("HH.mm.ss")}.csv");
                File.WriteAllBytes(result.CsvPath, rawBytes);
            }

            return result;
        }

        public Task WriteSystemCsv(IEnumerable<MapData> mapData, IEnumerable<CameraData> allCameras)
        {
            return Task.Run(() => WriteSystemCsvImpl(mapData.ToArray(), allCameras.ToArray()));
        }

        private void WriteSystemCsvImpl(MapData[] mapData, CameraData[] allCameras)
        {
            using (var memStream = new MemoryStream()) // Using a memory stream so we don't write the file to the hard disk until we're done.
            using (var writer = new StreamWriter(memStream))// This is done to support workstation where users can't write to cache directory
            using (var csv = new CsvWriter(writer))
            {
                csv.WriteField("Camera Numbers");
                csv.WriteField("Camera Names");
                csv.WriteField("Camera IPs");
                csv.WriteField("Associated Maps");
                csv.NextRecord();

                foreach (var camera in allCameras)
                {
                    csv.WriteField(camera.Number);
                    csv.WriteField(camera.Name);
                    csv.WriteField(camera.IP);

                    IEnumerable<MapData> maps = mapData.Where(md => md.CameraNumber == camera.Number);
                    // Keeps one row per map name, so a camera placed three times on Lobby and once
                    // on Roof yields "Lobby, Roof". A camera on no map gets an empty field.
                    maps = maps.GroupBy(m => m.MapName).Select(m => m.First()); //Dedupe Map Names

                    string mapNames = string.Join(", ", maps.Select(m => m.MapName));

                    csv.WriteField(mapNames);
                    csv.NextRecord();
                }

                csv.Flush();
                writer.Flush();
                memStream.Flush();

                memStream.Position = 0;
                byte[] rawBytes = memStream.ToArray();

                // The path is built here and not returned, so callers cannot locate or delete the
                // file.
                File.WriteAllBytes(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), $"VxMapsReport-System-{System.DateTime.Now.ToString("HH.mm.ss")}.csv"), rawBytes);
            }
        }
    }
}
