using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Keeps objects in XML files (configuration collections, say).</summary>
    public interface IFileSerializer
    {
        T Deserialize<T>(string path);

        void Serialize<T>(string path, T value, bool indent);
    }

    /// <summary><see cref="IFileSerializer"/> with the XML serializer, so [Xml*] attributes shape the file.</summary>
    public class FileSerializer : IFileSerializer
    {
        public T Deserialize<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public void Serialize<T>(string path, T value, bool indent)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = indent }))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
        }
    }
}
