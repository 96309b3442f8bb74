/*
 * Role model whose display text is its Name, taken from an ISerRole or given directly; a null role
 * leaves Name unset.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class OccRoleModel : RoleModel, IUserFriendlyString
    {
        private string _name;
        
        public OccRoleModel(ISerRole serRole)
        {
            if (serRole != null)
            {
                Name = serRole.Name;
            }
        }

        public OccRoleModel(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns the same text, so lists and combo boxes that call ToString show the role name.
        /// </summary>
        public override string ToString()
        {
            return ToUserFriendlyString();
        }

        public string ToUserFriendlyString() => Name;
    }
}
