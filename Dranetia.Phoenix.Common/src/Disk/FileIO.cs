using System.Collections.Generic;
using System.IO;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Common.Disk
{
    /// <summary>
    /// <see cref="IFileIO"/> on the local file system. Writing creates the file's folder when it is missing.
    /// </summary>
    public class FileIO : IFileIO
    {
        public bool Exists(string path) => File.Exists(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public string ReadAllText(string path) => File.ReadAllText(path);

        public string[] ReadAllLines(string path) => File.ReadAllLines(path);

        public byte[] ReadAllBytes(string path) => File.ReadAllBytes(path);

        public void WriteAllText(string path, string contents)
        {
            EnsureFolder(path);
            File.WriteAllText(path, contents);
        }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            EnsureFolder(path);
            File.WriteAllBytes(path, bytes);
        }

        public void AppendAllLines(string path, IEnumerable<string> lines)
        {
            EnsureFolder(path);
            File.AppendAllLines(path, lines);
        }

        public void Delete(string path) => File.Delete(path);

        public void Move(string sourcePath, string destinationPath) => File.Move(sourcePath, destinationPath);

        public void Copy(string sourcePath, string destinationPath, bool overwrite) => File.Copy(sourcePath, destinationPath, overwrite);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public string[] GetFiles(string directory, string searchPattern) => Directory.GetFiles(directory, searchPattern);

        public long GetFileSizeInBytes(string path) => new FileInfo(path).Length;

        public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);

        private static void EnsureFolder(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}
