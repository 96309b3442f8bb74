// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerRuleResponseGenerateEvent
    {
        public string SituationType { get; set; }

        public bool UseSourceEventFields { get; set; }
    }
}
