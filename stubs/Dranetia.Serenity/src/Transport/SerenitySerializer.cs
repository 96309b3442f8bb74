// Stand-in for the video server's client SDK (Dranetia.Serenity): JSON for server resources, through Newtonsoft.Json.
namespace Dranetia.Serenity.Transport
{
    using Dranetia.Serenity.Interfaces.Transport;
    using Newtonsoft.Json;

    public class SerenitySerializer : ISerenitySerializer
    {
        public string Serialize(object value) => JsonConvert.SerializeObject(value);

        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
