// Plain stand-in for the decoder unit's frame grabber: it draws no picture, so a snapshot is a real PNG image of the
// stream's size, all black.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace ElnoVexDecoder
{
    public static class BlankPng
    {
        public static void Write(string path, int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var ihdr = new MemoryStream();
            BigEndian(ihdr, (uint)width);
            BigEndian(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5); // 8 bits, RGB, deflate, no filter, no interlace

            // zlib: header, the deflated rows (each a filter byte and black RGB pixels), Adler-32 of the raw rows.
            var raw = new byte[height * (1 + width * 3)];
            var idat = new MemoryStream();
            idat.Write(new byte[] { 0x78, 0x01 }, 0, 2);
            using (var deflate = new DeflateStream(idat, CompressionLevel.Optimal, true))
            {
                deflate.Write(raw, 0, raw.Length);
            }

            uint a = 1, b = 0;
            foreach (byte x in raw)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }

            BigEndian(idat, (b << 16) | a);

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
            {
                file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                Chunk(file, "IHDR", ihdr.ToArray());
                Chunk(file, "IDAT", idat.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        private static void Chunk(Stream output, string type, byte[] data)
        {
            BigEndian(output, (uint)data.Length);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            output.Write(typeBytes, 0, 4);
            output.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in typeBytes.Concat(data))
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }

            BigEndian(output, ~crc);
        }

        private static void BigEndian(Stream output, uint value) =>
            output.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
    }
}
