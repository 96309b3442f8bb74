using System.Linq;
using System.Reflection;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using Xunit;

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    public class RleRawRasterizerTests
    {
        // The encoder that every rasterized overlay goes through before it is sent to a decoder.
        private static byte[] Compress(byte[] pixels)
        {
            var image = new ImageData { Pixels = pixels };
            typeof(RleRawRasterizer).GetMethod("Compress", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { image });
            return image.Pixels;
        }

        [Fact]
        public void Runs_of_equal_pixels_become_escape_count_and_pixel_records()
        {
            var red = new byte[] { 0, 0, 255, 255 };
            var blue = new byte[] { 255, 0, 0, 255 };
            var pixels = Enumerable.Repeat(red, 300).Concat(Enumerable.Repeat(blue, 2)).SelectMany(p => p).ToArray();

            var encoded = Compress(pixels);

            // The header: "rlc1" (run-length data), the input size and the size of the data that follows, big-endian.
            Assert.Equal(new byte[] { 0x72, 0x6c, 0x63, 0x31, 0, 0, 0x04, 0xb8, 0, 0, 0, 20 }, encoded.Take(12).ToArray());
            Assert.Equal(new byte[] { 0x52, 0x4c, 0x01, 0x2c, 0, 0, 255, 255 }, encoded.Skip(12).Take(8).ToArray());
            Assert.Equal(new byte[] { 0x52, 0x4c, 0x00, 0x02, 255, 0, 0, 255 }, encoded.Skip(20).Take(8).ToArray());
            Assert.Equal(32, encoded.Length);
            Assert.True(encoded.Length < pixels.Length);
        }

        [Fact]
        public void Pixels_that_do_not_compress_are_sent_raw()
        {
            var pixels = Enumerable.Range(0, 64).SelectMany(i => new byte[] { (byte)i, (byte)(i * 3), (byte)(i * 7), 255 }).ToArray();

            // Behind the header "rlc0" (raw data) and the input size, twice.
            Assert.Equal(new byte[] { 0x72, 0x6c, 0x63, 0x30, 0, 0, 1, 0, 0, 0, 1, 0 }.Concat(pixels), Compress(pixels));
            Assert.Empty(Compress(new byte[0]));
        }
    }
}
