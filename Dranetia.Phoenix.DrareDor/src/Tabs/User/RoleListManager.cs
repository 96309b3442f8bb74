/*
 * Keeps the master list of role models, keyed by role Id, together with the currently selected
 * role. Adding a role whose Id is already present updates the stored instance in place through
 * UpdateRoleDetailsFrom instead of inserting a second entry, so existing references to that
 * instance see the new values.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class RoleListManager : SeObservableObject, IRoleListManager
    {
        public ObservableKeyedList<string, DrareDorRoleModel> MasterList { get; } = new ObservableKeyedList<string, DrareDorRoleModel>((DrareDorRoleModel role) => role.Id);

        private DrareDorRoleModel _selectedRole;
        public DrareDorRoleModel SelectedRole
        {
            get
            {
                return _selectedRole;
            }
            set
            {
                Set(ref _selectedRole, value);
            }
        }

        /// <summary>
        /// Checks for cancellation before each role; roles added before cancellation stay in the
        /// list.
        /// </summary>
        public void Add(IList<DrareDorRoleModel> roleList, CancellationToken token)
        {
            foreach (DrareDorRoleModel role in roleList)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                Add(role);
            }
        }

        public ListOperations Add(DrareDorRoleModel role)
        {
            Verify.NotNull(role, "item");

            string key = MasterList.KeySelector(role);

            // Returns UPDATE when the Id is already present, and ADD otherwise.
            if (MasterList.TryGetValue(key, out DrareDorRoleModel existingProxy))
            {
                existingProxy.UpdateRoleDetailsFrom(role);
                // Early exit
                return ListOperations.UPDATE;
            }

            MasterList.Add(role);

            return ListOperations.ADD;
        }

        public void Clear()
        {
            MasterList.Clear();
        }

        /// <summary>
        /// The argument is matched against the Id key, not against Name; an unknown key gives null.
        /// </summary>
        public DrareDorRoleModel FindRole(string roleName)
        {
            if (MasterList.ContainsKey(roleName))
            {
                return MasterList[roleName];
            }
            return null;
        }

        public void Remove(DrareDorRoleModel role)
        {
            // Removes the stored instance with the same Id, which may be a different object from
            // the one passed; an unknown Id does nothing.
            string key = MasterList.KeySelector(role);

            if (MasterList.TryGetValue(key, out DrareDorRoleModel existingProxy))
            {
                MasterList.Remove(existingProxy);
            }
        }
    }
}
