using System.IO;
using Newtonsoft.Json;

namespace Common.IO
{
    /// <summary>
    /// ISerializer over Newtonsoft.Json.
    /// </summary>
    public class Serializer : ISerializer
    {
        public T Deserialize<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }
    }
}
