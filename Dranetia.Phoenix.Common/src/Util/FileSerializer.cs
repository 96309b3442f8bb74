using System.IO;
using System.Xml.Serialization;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// Keeps objects as XML files.
    /// </summary>
    public class FileSerializer : IFileSerializer
    {
        public T Deserialize<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public void Serialize<T>(string path, T value, bool createDirectory)
        {
            var directory = Path.GetDirectoryName(path);
            if (createDirectory && !string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }
}
