// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Requests
{
    public class SerNewDataObjectRequest
    {
        public SerNewDataObjectRequest()
        {
        }

        public SerNewDataObjectRequest(string clientType, string data)
        {
            ClientType = clientType;
            Data = data;
        }

        public string ClientType { get; set; }

        public string Data { get; set; }

        public bool Global { get; set; }
    }
}
