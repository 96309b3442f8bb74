/*
 * Extends the raw rasterizer by run-length compressing each pixel buffer. Pixels is replaced with
 * a 12-byte header followed by a payload. Compress builds the header and calls RlEncodeFromBuffer,
 * which encodes the buffer as 4-byte words into an output buffer the same size as the input. If
 * the encoded form would not fit in that buffer, the payload is the original bytes instead. Width,
 * Height and Stride still describe the uncompressed image.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Rasterizer
{
    public class RleRawRasterizer : RawRasterizer
    {

        /// <summary>
        /// This marker starts every run record. A record is 8 bytes: the marker, a big-endian
        /// 16-bit count, then the 4 bytes of the repeated word. A record with count 0 ends the
        /// runs, and any trailing bytes follow it.
        /// </summary>
        private static readonly byte[] K_TWO_BYTE_ESCAPE = new byte[] { 0x52, 0x4c };

        /// <summary>
        /// Awaits the base rendering, then compresses in place, so callers receive only the
        /// compressed form.
        /// </summary>
        public override async Task<ImageData> Rasterize(IRasterizable rasterizable, Rect sourceBounds, Rect clipBounds)
        {
            var image = await base.Rasterize(rasterizable, sourceBounds, clipBounds);
            Compress(image);
            return image;
        }

        /// <summary>
        /// This hides the base static method rather than overriding it, so a call made through
        /// RawRasterizer still returns uncompressed pixels.
        /// </summary>
        public new static ImageData Rasterize(System.Windows.Media.Imaging.BitmapSource bitmapSource)
        {
            var image = RawRasterizer.Rasterize(bitmapSource);
            Compress(image);
            return image;
        }

        /// <summary>
        /// Header layout: bytes 0–3 are a tag whose last byte is set to '1' for encoded or '0' for
        /// raw data. Bytes 4–7 hold the original size and bytes 8–11 the payload size, both
        /// big-endian. An empty buffer produces an empty array with no header at all.
        /// </summary>
        private static void Compress(ImageData imageData)
        {
            byte[] pixels = imageData.Pixels;
            uint count = (uint)pixels.Length;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                if (count > 0)
                {
                    byte[] outputBuffer = new byte[count];
                    byte[] header = new byte[12] { 0x72, 0x6c, 0x63, 0x3f, 0, 0, 0, 0, 0, 0, 0, 0 };
                    byte[] inputSize = BitConverter.GetBytes(count);

                    // BitConverter follows machine byte order; reversing on little-endian machines
                    // makes the size big-endian.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(inputSize);
                    }

                    header[4] = inputSize[0];
                    header[5] = inputSize[1];
                    header[6] = inputSize[2];
                    header[7] = inputSize[3];

                    uint compressedSize;
                    // The encoder fails when its output would reach the end of outputBuffer, which
                    // has the input's length. In that case the raw data is written, and the
                    // payload size equals the input size.
                    if (RlEncodeFromBuffer(pixels, count, outputBuffer, out compressedSize))
                    {
                        header[3] = (byte)'1';

                        byte[] outputSize = BitConverter.GetBytes(compressedSize);
                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(outputSize);
                        }

                        header[8] = outputSize[0];
                        header[9] = outputSize[1];
                        header[10] = outputSize[2];
                        header[11] = outputSize[3];

                        // write raw data
                        memoryStream.Write(header, 0, header.Length);
                        memoryStream.Write(outputBuffer, 0, (int)compressedSize);
                    }
                    else
                    {
                        Log.Info("Compressed data was larger than original.");

                        header[3] = (byte)'0';

                        header[8] = inputSize[0];
                        header[9] = inputSize[1];
                        header[10] = inputSize[2];
                        header[11] = inputSize[3];

                        // write raw data
                        memoryStream.Write(header, 0, header.Length);
                        memoryStream.Write(pixels, 0, (int)count);
                    }
                }

                // The header is written to the stream ahead of the payload, so the result holds
                // the header followed by the payload bytes.
                imageData.Pixels = memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Reads the input as 4-byte words and counts how many times the current word repeats. When
        /// a different word arrives, the pending run is written out: runs of two or more become an
        /// 8-byte record, and a single word is copied raw. Afterwards it writes the last run as a
        /// record, then a count-0 terminator, then the 0–3 bytes that do not fill a word. Example:
        /// 16 bytes of one repeated word give one record (8 bytes) plus the terminator (4 bytes),
        /// so compressedSize is 12.
        /// </summary>
        private static bool RlEncodeFromBuffer(byte[] inputBuffer, uint inputSize, byte[] outputBuffer, out uint compressedSize)
        {
            const int kCheckMatchLen = 4;
            const ushort kMaxMatchLen = 65535;

            uint lastValue = 0;
            uint value;
            ushort matchCount = 0;
            int inIndex = 0;
            uint outIndex = 0;

            // Every bounds check uses >=, so output that would exactly fill the buffer also fails.
            // For example, 8 bytes of two equal words fail at the leftover record, because 0 + 8
            // >= 8.
            int maxOutIndex = outputBuffer.Length;

            compressedSize = 0;

            // verify input size against the buffer
            if (inputSize < 1 || inputBuffer.Length < inputSize)
                throw new ArgumentOutOfRangeException();

            // Words are read and later rewritten with BitConverter in machine order, so each
            // word's bytes reach the output in their input order.
            while (((uint)inIndex + kCheckMatchLen) <= inputSize)
            {
                value = BitConverter.ToUInt32(inputBuffer, inIndex);
                inIndex += kCheckMatchLen;

                // A count of 0 happens only at the start or right after a capped run was flushed;
                // the word just starts a new run.
                if (matchCount == 0)
                {
                    lastValue = value;
                    matchCount = 1;
                    continue;
                }

                if (value == lastValue)
                {
                    matchCount++;

                    // check for game over
                    if (matchCount >= kMaxMatchLen)
                    {
                        if ((outIndex + sizeof(byte) * K_TWO_BYTE_ESCAPE.Length + sizeof(ushort) + sizeof(uint)) >= maxOutIndex)
                        {
                            return false;
                        }

                        outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[0];
                        outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[1];
                        // The count is stored high byte first: 300 becomes 300 / 256 = 1 and 300 %
                        // 256 = 44.
                        outputBuffer[outIndex++] = (byte)(matchCount / 256);
                        outputBuffer[outIndex++] = (byte)(matchCount % 256);

                        var tmp = BitConverter.GetBytes(lastValue);
                        for (int i = 0; i < 4; ++i)
                        {
                            outputBuffer[outIndex++] = tmp[i];
                        }

                        matchCount = 0;
                    }
                    continue;
                }

                // encode repeated pixels if we have more than one matching pixel
                var outValue = BitConverter.GetBytes(lastValue);
                // A single word is normally copied raw. If its first two bytes equal the marker, a
                // reader would mistake it for a record, so the code prefixes it with the marker
                // and a count of 1, which turns it into a proper record.
                if (matchCount == 1)
                {
                    // check for escape value preceding a single pixel as a raw pixel
                    if ((outValue[0] == K_TWO_BYTE_ESCAPE[0]) && (outValue[1] == K_TWO_BYTE_ESCAPE[1]))
                    {
                        if ((outIndex + sizeof(byte) * K_TWO_BYTE_ESCAPE.Length + sizeof(ushort) + sizeof(uint)) >= maxOutIndex)
                        {
                            return false;
                        }

                        outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[0];
                        outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[1];
                        outputBuffer[outIndex++] = 0;
                        outputBuffer[outIndex++] = 1;
                    }

                    if ((outIndex + sizeof(uint)) >= maxOutIndex)
                    {
                        return false;
                    }

                    // put the raw value
                    outputBuffer[outIndex++] = outValue[0];
                    outputBuffer[outIndex++] = outValue[1];
                    outputBuffer[outIndex++] = outValue[2];
                    outputBuffer[outIndex++] = outValue[3];
                }
                else
                {
                    if ((outIndex + sizeof(byte) * K_TWO_BYTE_ESCAPE.Length + sizeof(ushort) + sizeof(uint)) >= maxOutIndex)
                    {
                        return false;
                    }

                    outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[0];
                    outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[1];
                    outputBuffer[outIndex++] = (byte)(matchCount / 256);
                    outputBuffer[outIndex++] = (byte)(matchCount % 256);

                    for (int i = 0; i < 4; ++i)
                    {
                        outputBuffer[outIndex++] = outValue[i];
                    }
                }

                // The word that broke the run becomes the new run with a count of 1.
                lastValue = value;
                matchCount = 1;
            }

            // encode any leftover
            if (matchCount > 0)
            {
                byte[] outValue = BitConverter.GetBytes(lastValue);

                if ((outIndex + sizeof(byte) * K_TWO_BYTE_ESCAPE.Length + sizeof(ushort) + sizeof(uint)) >= maxOutIndex)
                {
                    return false;
                }

                outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[0];
                outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[1];
                outputBuffer[outIndex++] = (byte)(matchCount / 256);
                outputBuffer[outIndex++] = (byte)(matchCount % 256);

                for (int i = 0; i < 4; ++i)
                {
                    outputBuffer[outIndex++] = outValue[i];
                }
            }

            // place a terminating 0, to indicate to the reverse function we are done
            if ((outIndex + sizeof(byte) * K_TWO_BYTE_ESCAPE.Length + sizeof(ushort) + inputSize - inIndex) >= maxOutIndex)
            {
                return false;
            }
            outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[0];
            outputBuffer[outIndex++] = K_TWO_BYTE_ESCAPE[1];
            outputBuffer[outIndex++] = 0;
            outputBuffer[outIndex++] = 0;

            // encode any remainder;
            while (inputSize - inIndex > 0)
            {
                outputBuffer[outIndex++] = inputBuffer[inIndex++];
            }

            compressedSize = outIndex;

            return true;
        }
    }
}
