/*
 * Display models for users and their roles. RoleModel holds only a role name and shows it as its
 * text. UserModel builds a display name from first and last names with a fallback, stores a
 * tooltip read once from the source record, and keeps an optional list of RoleModel built from the
 * given roles. Both raise change notification through SeObservableObject's Set.
 */
#region

using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Interfaces;

#endregion

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class RoleModel : SeObservableObject, IUserFriendlyString
    {
        private string _name;

        /// <summary>
        /// A null role leaves Name null, so ToString and ToUserFriendlyString then return null.
        /// </summary>
        public RoleModel(ISerRole serRole)
        {
            if (serRole != null)
            {
                Name = serRole.Name;
            }
        }

        public RoleModel(string name)
        {
            Name = name;
        }

        protected RoleModel()
        {
        }

        public string Name
        {
            get { return _name; }
            protected set { Set(ref _name, value); }
        }

        public override string ToString()
        {
            return ToUserFriendlyString();
        }

        public string ToUserFriendlyString()
        {
            return Name;
        }
    }

    public class UserModel : SeObservableObject, IHaveTooltip
    {
        private string _name;
        private string _tooltip;
        private List<RoleModel> _roles;

        public UserModel(ISerUserInfo serUserInfo, string systemName)
        {
            if (serUserInfo != null)
            {
                SetName(serUserInfo.FirstName, serUserInfo.LastName, serUserInfo.Name, systemName);
                SetTooltip(serUserInfo);
            }

            // A model built from user info with a system name carries no roles.
            Roles = null;
        }

        public UserModel(ISerUser serUser, IList<ISerRole> serRoles)
        {
            if (serUser != null)
            {
                SetName(serUser.FirstName, serUser.LastName, serUser.Name);
                SetTooltip(serUser);
            }

            // A null role list leaves Roles null rather than empty; an empty list gives an empty
            // Roles.
            if (serRoles != null)
            {
                var roles = new List<RoleModel>();
                foreach (var item in serRoles)
                {
                    roles.Add(new RoleModel(item));
                }
                Roles = roles;
            }
        }

        public UserModel(string name, List<RoleModel> roles)
        {
            SetName(null, null, name);
            Roles = roles;
        }

        protected UserModel()
        {
        }

        /// <summary>
        /// Joins the first and last names and trims, so a missing part drops out: First with a null
        /// last name gives "First". If both are missing the result is empty, and the account name
        /// converted with UpnToUserName is used instead. A non-empty systemName is appended in
        /// parentheses, giving "First Last (Sys)".
        /// </summary>
        private void SetName(string firstName, string lastName, string name, string systemName = null)
        {
            string userFullName = string.Format("{0} {1}", firstName, lastName).Trim();

            if (userFullName.IsNullOrEmpty())
            {
                userFullName = name.UpnToUserName();
            }

            if (!systemName.IsNullOrEmpty())
            {
               Name = string.Format("{0} ({1})", userFullName, systemName);
            }
            else
            {
                Name = userFullName;
            }
        }

        private void SetTooltip(IEmployeeInfo employee)
        {
            _tooltip = employee.GetTooltip();
        }

        /// <summary>
        /// The argument is ignored. The tooltip read at construction is returned, or null when no
        /// source record was given.
        /// </summary>
        public string GetTooltip(string tooltip = "")
        {
            return _tooltip;
        }

        public string Name
        {
            get { return _name; }
            private set { Set(ref _name, value); }
        }

        public List<RoleModel> Roles
        {
            get { return _roles; }
            private set { Set(ref _roles, value); }
        }
    }
}
