// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces;
    public class SerLaunchReply : ISerLaunchReply
    {
        public ISerDestination Destination { get; set; }

        public string RequestId { get; set; }

        public LaunchReplyStatus Status { get; set; }

        public static ISerLaunchReply ParseData(string data) => data.DeserializeSerDataObject<SerLaunchReply>();
    }
}
