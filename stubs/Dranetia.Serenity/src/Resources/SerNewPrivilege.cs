// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewPrivilege
    {
        public Interfaces.PermissionId PermissionId { get; set; }

        public int Priority { get; set; }
    }
}
