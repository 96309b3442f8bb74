// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerWorkspaceListFilter : Dranetia.Serenity.Interfaces.ISerWorkspaceListFilter
    {
        public int CategoryType { get; set; }

        public string FilterText { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
