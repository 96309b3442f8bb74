// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerRuleResponseCustomScript : SerResourceBase
    {
        public string Script { get; set; }
    }
}
