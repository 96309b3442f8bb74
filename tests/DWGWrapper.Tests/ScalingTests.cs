using System.IO;
using System.Linq;
using DWGWrapper;
using Teigha.DatabaseServices;
using Xunit;

namespace DWGWrapper.Tests
{
    public class ScalingTests
    {
        [Fact]
        public void Landscape_drawing_places_camera_in_bitmap_pixel_space()
        {
            // A 53320 x 26660 unit drawing (ratio 2) renders at 26660 x 13330 pixels: 2 units per pixel.
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "TEIGHA-STANDIN", "EXTENTS\t1000\t500\t54320\t27160" });
            var window = new MainWindow();
            Assert.True(window.LoadFile(CopyAsDwg(path)));
            Assert.Equal(2.0, window.OriginalAspectRatio);
            Assert.Equal(26660, window.DrawingWidthX);
            Assert.Equal(13330, window.DrawingHeightY);

            window.GenerateCameraLayer();
            window.AddCameraToLayer("Lobby", 100, 200, "PTZ");

            var space = (BlockTableRecord)HostApplicationServices.WorkingDatabase.CurrentSpaceId.GetObject(OpenMode.ForRead);
            var texts = space.Entities.OfType<DBText>().ToList();
            Assert.Equal(new[] { "[->]", "Lobby" }, texts.Select(t => t.TextString));
            // x: 100 * 7.5 - 30 = 720 px -> 1000 + 1440; y: 200 * 7.5 = 1500 px from the top -> 500 + 26660 - 3000.
            Assert.Equal(2440, texts[0].Position.X);
            Assert.Equal(24160, texts[0].Position.Y);
            Assert.Equal(192, texts[0].Height);
            Assert.Equal(24160 - 1.5 * 192, texts[1].Position.Y);
            Assert.Equal("VideoXpert Camera name", ((LayerTableRecord)texts[1].LayerId.GetObject(OpenMode.ForRead)).Name);
        }

        private static string CopyAsDwg(string path)
        {
            var dwg = Path.ChangeExtension(path, ".dwg");
            File.Copy(path, dwg, true);
            return dwg;
        }

        [Fact]
        public void Bitmap_size_shrinks_to_the_pixel_budget_and_keeps_portrait()
        {
            var window = new MainWindow();
            // Ratio 1.2 starts at 26660 x 22216 (over 533200000 pixels) and shrinks to the largest width that fits.
            var size = window.AdjustDrawingDimensions(1.2);
            Assert.True(size.Width * size.Height <= MainWindow.MaxBitmapWidthTimesHeight);
            Assert.True((size.Width + 1) * System.Math.Truncate((size.Width + 1) / 1.2) > MainWindow.MaxBitmapWidthTimesHeight);
            Assert.Equal(System.Math.Truncate(size.Width / 1.2), size.Height);

            var portrait = window.AdjustDrawingDimensions(0.5);
            Assert.Equal(10000, portrait.Width);
            Assert.Equal(20000, portrait.Height);
        }

        [Fact]
        public void Dxf_and_missing_files_do_not_load()
        {
            var window = new MainWindow();
            var dxf = Path.ChangeExtension(Path.GetTempFileName(), ".dxf");
            File.WriteAllText(dxf, "");
            Assert.False(window.LoadFile(dxf));
            Assert.False(window.LoadFile(Path.Combine(Path.GetTempPath(), "missing-drawing.dwg")));
            Assert.False(window.FileLoaded);
            Assert.Empty(window.GetLayers());
        }
    }
}
