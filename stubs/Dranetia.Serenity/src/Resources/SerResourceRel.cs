// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Threading.Tasks;
    public class SerResourceRel
    {
        public bool Linked { get; set; }

        public SerResourceRef ResourceRef { get; set; }

        /// <summary>Links or unlinks the resource.</summary>
        public virtual Task SetLink(bool linked)
        {
            Linked = linked;
            return Task.CompletedTask;
        }
    }
}
