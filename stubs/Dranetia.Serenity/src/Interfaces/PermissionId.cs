// Stand-in for the video server's client SDK (Dranetia.Serenity): the permissions a role's privilege grants;
// the EnumMember value is the name the server uses.
namespace Dranetia.Serenity.Interfaces
{
    using System.Runtime.Serialization;

    public enum PermissionId
    {
        [EnumMember(Value = "FULLRIGHTS")]
        FULLRIGHTS,

        [EnumMember(Value = "ManageRoles")]
        ManageRoles,
    }
}
