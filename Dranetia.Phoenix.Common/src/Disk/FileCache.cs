using System;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Common.Disk
{
    /// <summary>
    /// Keeps downloaded files (drawing images, say) on disk under a key, so that each is fetched once: the key
    /// names the version (it holds the modification time), and a file already cached under it is used as it is.
    /// </summary>
    public class FileCache
    {
        private readonly IFileIO _fileIo;
        private readonly string _folder;

        public FileCache(IFileIO fileIo)
            : this(fileIo, Path.Combine(CommonDirectories.CommonAppDataFolder, "Cache"))
        {
        }

        public FileCache(IFileIO fileIo, string folder)
        {
            _fileIo = fileIo ?? throw new ArgumentNullException(nameof(fileIo));
            _folder = folder;
        }

        /// <summary>
        /// The path of the cached file for the key; when it is not cached yet, download writes it to a temporary
        /// path first, which becomes the cached file once the download has finished.
        /// </summary>
        public async Task<string> Retrieve(string key, DateTime lastModified, Func<string, Task> download, string mimeType)
        {
            string path = Path.Combine(_folder, SafeName(key) + ExtensionOf(mimeType));
            if (_fileIo.Exists(path))
            {
                return path;
            }
            _fileIo.CreateDirectory(_folder);
            string temporary = path + "." + Guid.NewGuid().ToString("N") + ".part";
            await download(temporary).ConfigureAwait(false);
            if (!_fileIo.Exists(temporary))
            {
                return null;
            }
            if (_fileIo.Exists(path))
            {
                _fileIo.Delete(temporary);
            }
            else
            {
                _fileIo.Move(temporary, path);
            }
            File.SetLastWriteTimeUtc(path, lastModified.ToUniversalTime());
            return path;
        }

        private static string SafeName(string key)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                key = key.Replace(c, '_');
            }
            return key;
        }

        private static string ExtensionOf(string mimeType)
        {
            switch ((mimeType ?? string.Empty).ToLowerInvariant())
            {
                case "image/png": return ".png";
                case "image/jpeg":
                case "image/jpg": return ".jpg";
                case "image/bmp": return ".bmp";
                case "image/gif": return ".gif";
                case "image/tiff": return ".tif";
                case "image/svg+xml": return ".svg";
                case "application/pdf": return ".pdf";
                default: return string.Empty;
            }
        }
    }
}
