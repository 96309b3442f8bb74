// Stand-in for the video server's client SDK (Dranetia.Serenity): turns server resources into JSON and back.
namespace Dranetia.Serenity.Interfaces.Transport
{
    public interface ISerenitySerializer
    {
        string Serialize(object value);

        T Deserialize<T>(string json);
    }
}
