using System.IO;
using Dranetia.Phoenix.Common.Serialization;

namespace Dranetia.Phoenix.Common
{
    /// <summary>Reads objects from the XML files that the data-contract serializer writes.</summary>
    public static class SerializationUtils
    {
        public static T DeserializeFromFile<T>(string filePath) =>
            SerializationHelper.DeserializeObjectUsingDataContractSerializer<T>(File.ReadAllText(filePath));
    }
}
