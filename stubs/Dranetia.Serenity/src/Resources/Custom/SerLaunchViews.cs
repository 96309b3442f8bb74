// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerLaunchViews
    {
        public string ClientId { get; set; }

        public object ViewsToDestinations { get; set; }

        public static SerLaunchViews ParseData(string data) => data.DeserializeSerDataObject<SerLaunchViews>();

        public bool ForceAcceptance { get; set; }

        public string OriginatorsName { get; set; }
    }
}
