using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Dranetia.Phoenix.Common.Serialization
{
    /// <summary>Turns objects into XML text and back with the data-contract serializer.</summary>
    public static class SerializationHelper
    {
        public static string SerializeObjectUsingDataContractSerializer<T>(T value)
        {
            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, value);
            }
            return text.ToString();
        }

        public static T DeserializeObjectUsingDataContractSerializer<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return default(T);
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
