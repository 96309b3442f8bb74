// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerTabListFilter : Dranetia.Serenity.Interfaces.ISerTabListFilter
    {
        public int CategoryType { get; set; }

        public string FilterText { get; set; }

        public int TabMode { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
