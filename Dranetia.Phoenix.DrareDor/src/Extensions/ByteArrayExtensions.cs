using System.IO;
using System.Text;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Writes the first <paramref name="count"/> bytes of a downloaded chunk: as they are to the stream when there
        /// is no writer, else as text read in <paramref name="encoding"/> through the writer.
        /// </summary>
        public static void WriteToOutput(this byte[] chunk, int count, Stream outputStream, StreamWriter writer, Encoding encoding)
        {
            if (writer == null)
            {
                outputStream.Write(chunk, 0, count);
                return;
            }

            writer.Write(encoding.GetChars(chunk, 0, count));
        }
    }
}
