/*
 * Converts any object to and from BSON bytes held in a protobuf ByteString. ToByteString
 * serializes with Newtonsoft's BSON writer and copies the bytes into a ByteString; FromByteString
 * copies them back out and deserializes them into T. Each call builds its own serializer and
 * streams, so calls share no state.
 */
using Google.Protobuf;
using Newtonsoft.Json;
using System.IO;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    public static class ByteStringExtension
    {
        public static ByteString ToByteString<T>(this T obj)
        {
            return ByteString.CopyFrom(ToByteArray(obj));
        }

        public static T? FromByteString<T>(this ByteString data)
        {
            return FromByteArray<T>(data.ToArray());
        }

        private static byte[]? ToByteArray<T>(T? obj)
        {
            if (obj == null)
                return null;

            using var ms = new MemoryStream();
            var jsonSerializer = new JsonSerializer();
            var jsonWriter = new Newtonsoft.Json.Bson.BsonDataWriter(ms);

            jsonSerializer.Serialize(jsonWriter, obj);
            return ms.ToArray();
        }

        private static T? FromByteArray<T>(byte[] data)
        {
            if (data == null)
                return default;

            using var ms = new MemoryStream();
            var jsonSerializer = new JsonSerializer();
            var jsonReader = new Newtonsoft.Json.Bson.BsonDataReader(new MemoryStream(data));
            // BSON stores a root array as a document, so the reader must be told when T resolves
            // to an array contract such as List<int>; otherwise the root would be read as an
            // object and would not bind to the collection.
            jsonReader.ReadRootValueAsArray = jsonSerializer.ContractResolver.ResolveContract(typeof(T)) is Newtonsoft.Json.Serialization.JsonArrayContract;
            return jsonSerializer.Deserialize<T>(jsonReader);
        }
    }
}
