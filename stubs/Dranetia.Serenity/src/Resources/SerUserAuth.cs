// Stand-in for the video server's client SDK (Dranetia.Serenity): a user's role assignments (the user's auth link).
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Server;

    public class SerUserAuth : Interfaces.ISerUserAuth
    {
        private readonly StoreUser _user;

        internal SerUserAuth(StoreUser user)
        {
            _user = user;
        }

        /// <summary>The roles the user holds.</summary>
        public List<string> RoleIds => _user.Roles?.Select(r => r.Id).ToList() ?? new List<string>();

        /// <summary>Gives the user a role the system holds and saves the user; true once the user holds it (a user that may not be changed is left as it is).</summary>
        public async Task<bool> AddRole(string roleId)
        {
            var role = _user.Store.RoleSnapshot().FirstOrDefault(r => r.Id == roleId);
            if (role == null || !_user.CanEdit)
            {
                return false;
            }

            _user.Roles = _user.Roles ?? new List<Interfaces.ISerRole>();
            if (!_user.Roles.Contains(role))
            {
                _user.Roles.Add(role);
            }

            return await _user.SaveAsync();
        }

        /// <summary>Takes the role from the user; false when the user did not hold it (or may not be changed: nothing changes).</summary>
        public async Task<bool> RemoveRole(string roleId)
        {
            var removed = _user.CanEdit && _user.Roles?.RemoveAll(r => r.Id == roleId) > 0;
            return removed && await _user.SaveAsync();
        }
    }
}
