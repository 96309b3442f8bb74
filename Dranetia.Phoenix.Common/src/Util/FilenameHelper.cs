using System.IO;
using System.Linq;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>File names proposed to the user: characters Windows refuses in a file name become '_'.</summary>
    public static class FilenameHelper
    {
        public static string SanitizeFilename(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
