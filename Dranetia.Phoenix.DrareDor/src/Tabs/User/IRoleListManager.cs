using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Keeps the roles list and the selected role for the user tab; roles are looked up by name.
    /// </summary>
    public interface IRoleListManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Master list of all of the userRoleModels.
        /// </summary>
        ObservableKeyedList<string, DrareDorRoleModel> MasterList { get; }

        /// <summary>
        /// The currently selected role
        /// </summary>
        DrareDorRoleModel SelectedRole { get; set; }

        /// <summary>
        /// Add a role to the list.
        /// </summary>
        /// <param name="role">The role to add.</param>
        ListOperations Add(DrareDorRoleModel role);

        /// <summary>
        /// Find a role in the list.
        /// </summary>
        /// <param name="roleName">The name of the role to find.</param>
        /// <returns>The role found in the list.</returns>
        DrareDorRoleModel FindRole(string roleName);

        /// <summary>
        /// Remove a role from the list.
        /// </summary>
        /// <param name="role">The role to remove.</param>
        void Remove(DrareDorRoleModel role);

        /// <summary>
        /// Clear all the roles in the MasterList.
        /// </summary>
        void Clear();
        /// <summary>
        /// Adds a batch of roles; the token can stop the add part way through.
        /// </summary>
        void Add(IList<DrareDorRoleModel> roleList, CancellationToken token);
    }
}
