using System.IO;

namespace Common.IO
{
    /// <summary>
    /// IFileIO over System.IO.
    /// </summary>
    public class FileIO : IFileIO
    {
        public bool FileExists(string path) => File.Exists(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);

        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);

        public string GetFullPath(string path) => Path.GetFullPath(path);

        public string GetPathRoot(string path) => Path.GetPathRoot(path);
    }
}
