/*
 * Maps a role's privileges onto a tree of permission schema nodes whose paths are slash separated
 * strings. UpdatePermissionSchema clears the tree's role details, then walks each privilege's
 * EnumMember path down the tree, marking nodes on the way and copying the privilege into the last
 * node. SelectPermissionSchema selects the chain of nodes from a parent down to a given schema and
 * reports whether any newly selected node has a PrivilegeValue different from that schema's.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public static class RolePermissionHelper
    {
        private const char SLASH_CHARACTER = '/';

        public static void UpdatePermissionSchema(DrareDorPermissionSchemaModel permissionSchema, DrareDorRoleModel selectedRole)
        {
            if (permissionSchema is not null)
            {
                permissionSchema.ClearRolePermissionDetails();
                if (selectedRole is not null && selectedRole.AssignedPrivileges?.Any() == true)
                {
                    foreach (DrareDorPrivilege privilege in selectedRole.AssignedPrivileges)
                    {
                        // The path comes from the EnumMember attribute of the PermissionId; a
                        // missing attribute passes null.
                        EnumMemberAttribute attribute = privilege.PermissionId.GetAttribute<EnumMemberAttribute>();
                        UpdatePermissionWithPrivilege(permissionSchema, privilege, attribute?.Value);
                    }
                }
            }
        }

        private static void UpdatePermissionWithPrivilege(DrareDorPermissionSchemaModel permissionSchema, DrareDorPrivilege privilege, string permission)
        {
            // Outer slashes are trimmed and only the first remaining slash splits, so "/a/b/c"
            // gives ["a", "b/c"] and each call consumes one level.
            string[] permissions = (permission?.Trim(SLASH_CHARACTER) ?? string.Empty).Split(new char[] { SLASH_CHARACTER }, 2);
            DrareDorPermissionSchemaModel permissionDetails = permissionSchema.Permissions.Find(permissions[0]);
            // A segment with no matching child is skipped without error, so that privilege leaves
            // the deeper levels untouched.
            if (permissionDetails is not null)
            {
                permissionDetails.ResourceState = ResourceState.ANY;
                if (permissions.Count() == 2)
                {
                    // Recurses into the child with the rest of the path, then refreshes this
                    // level's resource details once its children have changed.
                    UpdatePermissionWithPrivilege(permissionDetails, privilege, permissions[1]);
                    permissionSchema.SetResourceDetails();
                }
                else
                {
                    // Only the node for the final segment receives the privilege details; the
                    // nodes above it only get ResourceState ANY.
                    permissionDetails.Privilege.UpdateDetailsFrom(privilege);
                }
            }
        }

        public static bool SelectPermissionSchema(DrareDorPermissionSchemaModel permissionSchema, DrareDorPermissionSchemaModel parentPermissionSchema)
        {
            if (parentPermissionSchema is null)
            {
                return false;
            }

            bool privilegeUpdated = false;
            // With parent "/a" and target "/a/b/c", the steps are ["b", "c"].
            string[] privileges = GetPrivilegeValues(permissionSchema, parentPermissionSchema);

            DrareDorPermissionSchemaModel permissionDetails = parentPermissionSchema;
            foreach (string privilege in privileges)
            {
                // Nodes that are already selected are still walked through, and once a step is not
                // found, every later step finds nothing.
                permissionDetails = permissionDetails?.Permissions?.Find(privilege);
                if (permissionDetails?.IsSelected == false)
                {
                    permissionDetails.IsSelected = true;
                    permissionDetails.SetResourceDetails();

                    // In the example above, newly selecting "b" sets the result to true, while
                    // newly selecting only "c", the target itself, would not.
                    if (!permissionDetails.PrivilegeValue.Equals(permissionSchema.PrivilegeValue))
                    {
                        privilegeUpdated = true;
                    }
                }
            }

            return privilegeUpdated;
        }

        private static string[] GetPrivilegeValues(DrareDorPermissionSchemaModel permissionSchema, DrareDorPermissionSchemaModel parentPermissionSchema)
        {
            string privilegeValue = permissionSchema.PrivilegeValue?.Trim(SLASH_CHARACTER) ?? string.Empty;
            // Drops any segment equal to the parent's whole trimmed value, which removes the
            // parent's own segment when the parent is one level deep.
            string parentPrivilegeValue = parentPermissionSchema?.PrivilegeValue?.Trim(SLASH_CHARACTER) ?? string.Empty;

            // Split permission, ignoring the first slash '/' character
            return privilegeValue.Split(SLASH_CHARACTER)?.Where(privilege => !parentPrivilegeValue.Equals(privilege))?.ToArray();
        }
    }
}
