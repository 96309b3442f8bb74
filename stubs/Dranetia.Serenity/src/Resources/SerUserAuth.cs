// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerUserAuth
    {
        /// <summary>The roles the user holds.</summary>
        public System.Collections.Generic.List<string> RoleIds { get; } = new System.Collections.Generic.List<string>();

        /// <summary>Gives the user the role; true once the user holds it.</summary>
        public System.Threading.Tasks.Task<bool> AddRole(string roleId)
        {
            if (!RoleIds.Contains(roleId)) RoleIds.Add(roleId);
            return System.Threading.Tasks.Task.FromResult(true);
        }
    }
}
