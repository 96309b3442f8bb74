/*
 * Carries row counts and the temp path of a per-map CSV report, and deletes that file on request.
 */
using System.IO;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types
{
    public class MapQueryResult
    {
        public int MapCamerasFound { get; set; }
        public int MapAssociatedCamerasFound { get; set; }
        public string CsvPath { get; set; }

        public void DeleteCsv()
        {
            // A blank path or an already missing file is a no-op.
            if (!string.IsNullOrWhiteSpace(CsvPath) && File.Exists(CsvPath))
            {
                File.Delete(CsvPath);
            }
        }
    }
}
