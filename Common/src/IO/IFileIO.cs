using System.IO;

namespace Common.IO
{
    /// <summary>
    /// File-system access that services take in their constructors.
    /// </summary>
    public interface IFileIO
    {
        bool FileExists(string path);

        bool DirectoryExists(string path);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        string GetDirectoryName(string path);

        string GetFileNameWithoutExtension(string path);

        string GetFullPath(string path);

        string GetPathRoot(string path);
    }
}
