// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerRuleResponseGenerateEvent : SerResourceBase
    {
        public string SituationType { get; set; }

        public System.Collections.Generic.List<string> UseSourceEventFields { get; set; } = new System.Collections.Generic.List<string>();
    }
}
