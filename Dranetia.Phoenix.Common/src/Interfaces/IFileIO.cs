using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// File access that services take in their constructors, so that tests can hand in their own.
    /// </summary>
    public interface IFileIO
    {
        bool Exists(string path);

        bool DirectoryExists(string path);

        string ReadAllText(string path);

        string[] ReadAllLines(string path);

        byte[] ReadAllBytes(string path);

        void WriteAllText(string path, string contents);

        void WriteAllBytes(string path, byte[] bytes);

        void AppendAllLines(string path, IEnumerable<string> lines);

        void Delete(string path);

        void Move(string sourcePath, string destinationPath);

        void Copy(string sourcePath, string destinationPath, bool overwrite);

        void CreateDirectory(string path);

        string[] GetFiles(string directory, string searchPattern);

        long GetFileSizeInBytes(string path);

        string GetFileNameWithoutExtension(string path);
    }
}
