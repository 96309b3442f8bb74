using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Sqlite.Types;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The import wizard's camera report: the cameras found on a map, matched by number with the system's cameras.
    public class MapCameraReportTests
    {
        [Fact]
        public async Task WritesEachMapCameraWithTheSystemCameraOfItsNumber()
        {
            var map = new[] { new FeatureData { CameraNumber = 7, LayerName = "Cameras", BlockName = "Dome" },
                              new FeatureData { CameraNumber = 8, LayerName = "Cameras", BlockName = "Bullet" } };
            var system = new DrareDorDataSourceModel { Number = 7, Name = "Lobby", IPAddress = "10.0.0.7" };

            var result = await new Csv().WriteCsv(map.Select(f => new MapData(f)), new[] { new CameraData(system) }, "Floor/1");
            try
            {
                Assert.Equal(2, result.MapCamerasFound);
                Assert.Equal(1, result.MapAssociatedCamerasFound);
                Assert.StartsWith("VxMapsReport-Floor1-", Path.GetFileName(result.CsvPath));
                Assert.Equal(new[] { "Camera Numbers,Camera Names,Camera IPs,Found In VideoXpert,Layer Name,Block Name",
                    "7,Lobby,10.0.0.7,True,Cameras,Dome", "8,,,False,Cameras,Bullet" }, File.ReadAllLines(result.CsvPath));
            }
            finally
            {
                result.DeleteCsv();
            }
            Assert.False(File.Exists(result.CsvPath));
        }

        [Fact]
        public async Task FindsTheCamerasOfAMapWhoseNumbersAreStoredAsText()
        {
            // A map's geodatabase as the import wizard reads it for the report (ImportUtilityViewModel.StartMapReport).
            var db = Path.GetTempFileName();
            using (var connection = new SQLiteConnection($"Data Source={db};"))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE Point (VxCameraNumber TEXT, Layer TEXT, RefName TEXT);" +
                    "INSERT INTO Point VALUES ('7', 'Cameras', 'Dome')", connection).ExecuteNonQuery();
            }

            var map = await new Sqlite().GetCamerasWithCameraNumbers(db, "Cameras");
            File.Delete(db);

            Assert.Equal(new[] { (7, "Cameras", "Dome") }, map.Select(f => (f.CameraNumber, f.LayerName, f.BlockName)));
        }
    }
}
