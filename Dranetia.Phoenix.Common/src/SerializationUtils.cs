using System.IO;
using Dranetia.Phoenix.Common.Serialization;

namespace Dranetia.Phoenix.Common
{
    /// <summary>Writes objects to XML files with the data-contract serializer and reads them back.</summary>
    public static class SerializationUtils
    {
        public static void SerializeToFile<T>(T value, string filePath) =>
            File.WriteAllText(filePath, SerializationHelper.SerializeObjectUsingDataContractSerializer(value));

        public static T DeserializeFromFile<T>(string filePath) =>
            SerializationHelper.DeserializeObjectUsingDataContractSerializer<T>(File.ReadAllText(filePath));
    }
}
