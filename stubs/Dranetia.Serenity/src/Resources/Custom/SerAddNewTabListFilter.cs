// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerAddNewTabListFilter : Dranetia.Serenity.Interfaces.ISerAddNewTabListFilter
    {
        public string FilterText { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
