/*
 * Builds a user model for display from server user data: a display name made from first and last
 * name, with the account name as fallback and an optional system suffix, plus a tooltip and a role
 * list. The three constructors take user info with a system name, a user with its roles, or a
 * plain name with ready-made roles.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Animation;
using Dranetia.Phoenix.Interfaces.Tooltip;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class OccUserModel : UserModel, IHaveTooltip
    {
        private string _name;
        private string _tooltip;
        private List<RoleModel> _roles;

        public OccUserModel(ISerUserInfo serUserInfo, string systemName)
        {
            if (serUserInfo != null)
            {
                SetName(serUserInfo.FirstName, serUserInfo.LastName, serUserInfo.Name, systemName);
                SetTooltip(serUserInfo);
            }
            // User info carries no roles, so Roles is set to null.
            Roles = null;
        }

        public OccUserModel(ISerUser serUser, IList<ISerRole> serRoles)
        {
            if (serUser != null)
            {
                SetName(serUser.FirstName, serUser.LastName, serUser.Name);
                SetTooltip(serUser);
            }
            // Each server role is wrapped in an OccRoleModel; a null list leaves Roles unset.
            if (serRoles != null)
            {
                List<RoleModel> roles = new List<RoleModel>();
                foreach (ISerRole role in serRoles)
                {
                    roles.Add(new OccRoleModel(role));
                }
                Roles = roles;
            }
        }

        public OccUserModel(string name, List<RoleModel> roles)
        {
            SetName(null, null, name);
            Roles = roles;
        }

        private void SetName(string firstName, string lastName, string name, string systemName = null)
        {
            // Example: "Ann" and "Lee" give "Ann Lee"; both empty give " ", which trims to "", so
            // the account name passed through UpnToUserName is used.
            var fullName = $"{firstName} {lastName}".Trim();
            if (fullName.IsNullOrEmpty())
            {
                fullName = name.UpnToUserName();
            }
            // With system name "Site1", "Ann Lee" becomes "Ann Lee (Site1)".
            if (!systemName.IsNullOrEmpty())
            {
                Name = $"{fullName} ({systemName})";
            } 
            else
            {
                Name = fullName;
            }
        }

        private void SetTooltip(IEmployeeInfo employee)
        {
            _tooltip = employee.GetTooltip();
        }

        public string Name
        {
            get { return _name; }
            private set { Set(() => Name, ref _name, value); }
        }

        public List<RoleModel> Roles
        { 
            get { return _roles; }
            private set { Set(() => Roles, ref _roles, value); }
        }

        /// <summary>
        /// The argument is ignored; the tooltip captured at construction is returned, which is null
        /// if no user was given.
        /// </summary>
        public string GetTooltip(string tooltip = "")
        {
            return _tooltip;
        }
    }
}
