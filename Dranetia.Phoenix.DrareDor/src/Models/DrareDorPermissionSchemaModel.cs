/*
 * Builds and edits a tree of permission nodes, each with a selection flag, a ResourceState and a
 * DrareDorPrivilege that lists allowed or excluded resources. The server-schema constructor
 * recurses over child schemas. It gives each node a slash-joined PrivilegeValue mapped to a
 * PermissionId, a keyed list of direct children and a flat list of all descendants. A node's
 * parent is found by trimming the last PrivilegeValue segment and searching a master root's flat
 * list, so upward operations take that root. UpdateParentPermissions pushes a child's resource
 * change up, UpdateChildPermissions pushes a node's change down, and SetResourceDetails derives
 * states and display text from the privilege flags.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// One node of the tree. A main root (level 0 or below) gets no PermissionId, and nodes at
    /// level 1 or below count as roots when choosing between ANY and CHILD_ANY.
    /// </summary>
    public class DrareDorPermissionSchemaModel : SeObservableObject
    {
        /// <summary>
        /// Separator used to join and trim PrivilegeValue segments and to trim the names used as
        /// child keys.
        /// </summary>
        private const char SLASH_CHARACTER = '/';

        private int _level;
        private bool _isGroup;
        private string _name;
        private string _privilegeValue;
        private bool _isSelected;
        /// <summary>
        /// Nodes start expanded.
        /// </summary>
        private bool _isExpanded = true;
        private IList<string> _restrictions;
        private string _allowedResources;
        /// <summary>
        /// Defaults to true, which keeps IsAtLeastOnePermissionSelected false until this is
        /// switched off.
        /// </summary>
        private bool _allowAllPermissions = true;
        private bool _isAtLeastOnePermissionSelected;
        private bool _hasValidPermission;
        /// <summary>
        /// New nodes start with no resource access, and SetResourceDetailsForCurrentPermission
        /// leaves a NONE state untouched.
        /// </summary>
        private ResourceState _resourceState = ResourceState.NONE;

        private readonly DrareDorPrivilege _privilege = new DrareDorPrivilege();
        private readonly DrareDorPermissionSchemaModel _parentPermission;
        /// <summary>
        /// Holds direct children only, keyed by Name with leading and trailing slashes removed, so
        /// "/x/" and "x" give the same key.
        /// </summary>
        private readonly KeyedList<string, DrareDorPermissionSchemaModel> _permissions = new ObservableKeyedList<string, DrareDorPermissionSchemaModel>(permission => permission.Name?.Trim(SLASH_CHARACTER));
        /// <summary>
        /// Holds every descendant in pre-order (a child, then that child's own descendants), not
        /// this node itself. GetParentPermission searches this list on the master root.
        /// </summary>
        private List<DrareDorPermissionSchemaModel> _flatPermissionList = new List<DrareDorPermissionSchemaModel>();

        /// <summary>
        /// Leaves the level at 0, so a node built this way counts as a main root.
        /// </summary>
        public DrareDorPermissionSchemaModel()
        {
        }

        /// <summary>
        /// used for creating permissionSchema model on the basis of model provided from server
        /// </summary>
        public DrareDorPermissionSchemaModel(ISerPermissionSchema serPermission, int level = -1,
            string parentPrivilegeValue = "", DrareDorPermissionSchemaModel parent = null)
        {
            // With the default of -1 the top node's children get level 0 and its grandchildren
            // level 1. The first two of these levels pass IsMainRoot, and all three pass IsRoot.
            _level = level;
            _parentPermission = parent;

            IsGroup = serPermission?.IsGroup ?? false;
            Name = serPermission?.Name;
            Restrictions = serPermission?.Restrictions ?? new List<string>();
            // Joins the parent's value and this name with exactly one slash: parent "a/" and name
            // "/b" give "a/b", and an empty parent with name "b" gives "/b". Values built here
            // therefore always contain a slash, which GetParentPermission relies on.
            PrivilegeValue = parentPrivilegeValue?.TrimEnd(SLASH_CHARACTER) + SLASH_CHARACTER + Name?.TrimStart(SLASH_CHARACTER);

            // Main roots get no PermissionId. For any other node, a value that matches no enum
            // string throws, is logged and rethrown, so the node is never created.
            if (!IsMainRoot)
            {
                try
                {
                    Privilege.PermissionId = PrivilegeValue.GetEnumFromStringValue<PermissionId>();
                }
                catch (Exception ex)
                {
                    Common.Logging.Log.DebugException($"Error occurred while converting privilege value \"{PrivilegeValue}\" to permission enum.", ex);
                    throw;
                }
            }

            if (serPermission?.PermissionSchema?.Any() ?? false)
            {
                foreach (ISerPermissionSchema childPermission in serPermission.PermissionSchema)
                {
                    try
                    {
                        // A child whose conversion fails throws out of its own constructor, and
                        // the catch below logs it and skips only that child. Failures deeper down
                        // were already handled inside the child's own loop.
                        var childSchema = new DrareDorPermissionSchemaModel(childPermission, Level + 1, PrivilegeValue, this);
                        // The child goes in before its descendants, so every ancestor's flat list
                        // holds the whole subtree in pre-order.
                        _flatPermissionList.Add(childSchema);
                        _flatPermissionList.AddRange(childSchema.FlatPermissionList);
                        Permissions.Add(childSchema);
                    }
                    catch (Exception ex)
                    {
                        Common.Logging.Log.DebugException($"Error occurred while creating permission schema model for permission \"{childPermission?.Name}\" with parent privilege value \"{PrivilegeValue}\".", ex);
                        // Continue to next child
                    }
                }
            }
        }

        public int Level { get => _level; internal set => Set(ref _level, value); }

        /// <summary>
        /// Level 0 or below is a main root; IsRoot below also covers level 1, so a level 0 node is
        /// both.
        /// </summary>
        public bool IsMainRoot => _level <= 0;

        public bool IsRoot => _level <= 1;

        public bool IsGroup { get => _isGroup; set => Set(ref _isGroup, value); }

        public string Name { get => _name; set => Set(ref _name, value); }

        public List<DrareDorPermissionSchemaModel> FlatPermissionList { get => _flatPermissionList; set => Set(ref _flatPermissionList, value); }

        public KeyedList<string, DrareDorPermissionSchemaModel> Permissions => _permissions;

        public bool HasValidPermission { get => _hasValidPermission; set => Set(ref _hasValidPermission, value); }

        public IList<string> Restrictions { get => _restrictions; set => Set(ref _restrictions, value); }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Side effects run only on an actual change. They force ResourceState to ANY, even
                // on non-root nodes, or to NONE, notify IsSelectedAllPermissions, and recompute
                // IsAtLeastOnePermissionSelected from this node's direct children.
                if (Set(ref _isSelected, value))
                {
                    // When privilege is checked/unchecked set the ResourceState
                    this.ResourceState = IsSelected ? ResourceState.ANY : ResourceState.NONE;
                    RaisePropertyChanged(nameof(IsSelectedAllPermissions));
                    SetIsAtLeastOnePermissionSelected();
                }
            }
        }

        public string PrivilegeValue { get => _privilegeValue; set => Set(ref _privilegeValue, value); }

        public bool IsExpanded { get => _isExpanded; set => Set(ref _isExpanded, value); }

        public DrareDorPrivilege Privilege => _privilege;

        /// <summary>
        /// Compares the whole PrivilegeValue exactly against the EnumMember string of
        /// SURVEIL_VIDEO_PTZ; a null PrivilegeValue gives false.
        /// </summary>
        public bool IsPriorityEditable => PrivilegeValue?.Equals(PermissionSchemaEnum.SURVEIL_VIDEO_PTZ.GetAttribute<System.Runtime.Serialization.EnumMemberAttribute>().Value) ?? false;

        /// <summary>
        /// Does the same comparison against SURVEIL_VIDEO_PTZ_LOCK.
        /// </summary>
        public bool IsPtzLockPrivilege => PrivilegeValue?.Equals(PermissionSchemaEnum.SURVEIL_VIDEO_PTZ_LOCK.GetAttribute<System.Runtime.Serialization.EnumMemberAttribute>().Value) ?? false;

        /// <summary>
        /// Only the server-schema constructor sets this, and UpdatePermissionSchema leaves it
        /// unchanged.
        /// </summary>
        public DrareDorPermissionSchemaModel ParentPermission => _parentPermission;

        public ResourceState ResourceState
        {
            get => _resourceState;
            set
            {
                // Entering MATCH_PARENT drops this node's own resource list and count, since the
                // restriction then comes from an ancestor. Setting the same state again does
                // nothing.
                if (Set(ref _resourceState, value) && (_resourceState == ResourceState.MATCH_PARENT))
                {
                    Privilege.ResourceCount = 0;
                    Privilege.Resources?.Clear();
                }
            }
        }

        public string AllowedResources { get => _allowedResources; set => Set(ref _allowedResources, value); }

        public bool IsSelectedAllPermissions
        {
            get
            {
                // True when every descendant in the flat list is selected. It also holds for a
                // leaf, where 0 equals 0, and for a null list. This node's own selection is not
                // read.
                return FlatPermissionList?.Count == FlatPermissionList?.Count(permission => permission.IsSelected);
            }
        }

        public bool AllowAllPermissions
        {
            get => _allowAllPermissions;
            set
            {
                if (Set(ref _allowAllPermissions, value)) SetIsAtLeastOnePermissionSelected();
            }
        }

        public bool IsAtLeastOnePermissionSelected { get => _isAtLeastOnePermissionSelected; set => Set(ref _isAtLeastOnePermissionSelected, value); }

        /// <summary>
        /// Clears the complete permission state object and all its child permissions states.
        /// </summary>
        public void ClearRolePermissionDetails()
        {
            // Recurses only through direct children, each of which clears its own subtree;
            // IsSelected is left as it is.
            Privilege.Clear();
            AllowedResources = string.Empty;
            this.ResourceState = ResourceState.NONE;

            if (Permissions?.Any() ?? false)
            {
                foreach (var permission in Permissions)
                {
                    permission.ClearRolePermissionDetails();
                }
            }
        }

        public void ResetPermissionSchemaDetails(bool isSelected = true)
        {
            // Resets to unrestricted, with ANY on roots and CHILD_ANY below.
            this.ResourceState = IsRoot ? ResourceState.ANY : ResourceState.CHILD_ANY;
            AllowedResources = EnumExtensions.GetDescription(this.ResourceState);
            ResetResourceRestrictions();

            // This is assigned after the state: if the selection actually changes, its setter
            // replaces the state just chosen with ANY or NONE.
            IsSelected = isSelected;

            // Each descendant also walks its own flat list, so nodes more than one level down are
            // reset several times with the same values.
            foreach (DrareDorPermissionSchemaModel childPermission in FlatPermissionList)
            {
                childPermission.ResetPermissionSchemaDetails(isSelected);
            }
        }

        public void UpdateChildRestrictionsAsMatchParent()
        {
            // Applies this node's Restricted and ExcludeRestricted flags to every MATCH_PARENT
            // descendant at any depth, not just direct children; other descendants are left alone.
            foreach (DrareDorPermissionSchemaModel childPermission in FlatPermissionList)
            {
                if (childPermission.ResourceState == ResourceState.MATCH_PARENT)
                {
                    childPermission.Privilege.Restricted = Privilege.Restricted;
                    childPermission.Privilege.ExcludeRestricted = Privilege.ExcludeRestricted;

                    // The child's own resource list is cleared here, once for each descendant
                    // that matches its parent.
                    childPermission.Privilege.Resources = new List<DrareDorResourceModel>();
                    childPermission.Privilege.ResourceCount = 0;
                }
            }
        }

        public void ResetResourceRestrictions(bool excludedRestricted = false)
        {
            // Makes the privilege unrestricted, with an empty list and a count of zero.
            // excludedRestricted only presets the exclude flag, which
            // SetResourceDetailsForCurrentPermission ignores while Restricted is false.
            Privilege.Restricted = false;
            Privilege.ExcludeRestricted = excludedRestricted;
            Privilege.Resources = new List<DrareDorResourceModel>();
            Privilege.ResourceCount = 0;
        }

        public void SetResourceDetails()
        {
            // The order matters. This node and its subtree are recomputed first (the call also
            // walks the children), then the children are walked again, and only then does
            // HasValidPermission read the children's final states.
            SetResourceDetailsForCurrentPermission();

            if (Permissions?.Any() ?? false)
            {
                foreach (DrareDorPermissionSchemaModel childPermission in Permissions)
                {
                    childPermission.SetResourceDetails();
                }
            }

            HandleResourceDetailsChange();
        }

        public void SetResourceDetailsForCurrentPermission()
        {
            // NONE is left as it is. Any other state, MATCH_PARENT included, is replaced by one
            // derived from the flags, except on a main root, which keeps its state and only gets
            // the description text.
            if (this.ResourceState != ResourceState.NONE)
            {
                AllowedResources = this.ResourceState.GetLocalizedDescription();

                if (!IsMainRoot)
                {
                    // Selected and Except resources
                    if (Privilege.Restricted && Privilege.ExcludeRestricted)
                    {
                        // For example, Restricted and ExcludeRestricted both true with
                        // ResourceCount 4 give EXCEPT_SELECTED and AllowedResources "4".
                        this.ResourceState = ResourceState.EXCEPT_SELECTED;
                        AllowedResources = Privilege.ResourceCount.ToString();
                    }
                    // Only Selected Resource
                    else if (Privilege.Restricted && !Privilege.ExcludeRestricted)
                    {
                        // Restricted without exclusion is an allow-list: SELECTED, shown with its
                        // count.
                        this.ResourceState = ResourceState.SELECTED;
                        AllowedResources = Privilege.ResourceCount.ToString();
                    }
                    // All resources state
                    else if (!Privilege.Restricted || !Privilege.ExcludeRestricted)
                    {
                        // Any unrestricted privilege ends up here, whatever ExcludeRestricted
                        // holds.
                        this.ResourceState = IsRoot ? ResourceState.ANY : ResourceState.CHILD_ANY;
                        AllowedResources = this.ResourceState.GetLocalizedDescription();
                    }
                    else
                    {
                        this.ResourceState = ResourceState.NONE;
                    }
                }
            }

            // Children are recomputed even when this node's state is NONE.
            if (Permissions?.Any() ?? false)
            {
                foreach (DrareDorPermissionSchemaModel childPermission in Permissions)
                {
                    childPermission.SetResourceDetails();
                }
            }
        }

        public DrareDorPermissionSchemaModel GetParentPermission(DrareDorPermissionSchemaModel permissionSchemaMasterList)
        {
            // Drops the last segment, so "/a/b" gives "/a". A PrivilegeValue with no slash makes
            // Substring throw.
            string parentPrivilegeValue = PrivilegeValue.Substring(0, PrivilegeValue.LastIndexOf(SLASH_CHARACTER));
            // Only the master root's flat list is searched, and it excludes the master root
            // itself, so nodes directly under it get null.
            return permissionSchemaMasterList.FlatPermissionList.FirstOrDefault(selectedPermission => selectedPermission.PrivilegeValue.Equals(parentPrivilegeValue));
        }

        public void UpdatePermissionSchema(DrareDorPermissionSchemaModel permissionSchema)
        {
            Level = permissionSchema.Level;
            Name = permissionSchema.Name;
            IsGroup = permissionSchema.IsGroup;
            // IsSelected is assigned before ResourceState so that the state its setter forces is
            // then overwritten by the copied one.
            IsSelected = permissionSchema.IsSelected;
            Name = permissionSchema.Name;
            PrivilegeValue = permissionSchema.PrivilegeValue;
            Restrictions = permissionSchema.Restrictions;
            this.ResourceState = permissionSchema.ResourceState;
            AllowedResources = permissionSchema.AllowedResources;
            // The flat list, and the child nodes added below, are taken by reference. Both models
            // then share the same descendant objects, and those children keep the ParentPermission
            // they were built with.
            FlatPermissionList = permissionSchema.FlatPermissionList;
            IsExpanded = permissionSchema.IsExpanded;
            Privilege.UpdateDetailsFrom(permissionSchema.Privilege);

            if (Permissions?.Any() ?? false)
            {
                Permissions.Clear();
            }

            foreach (DrareDorPermissionSchemaModel child in permissionSchema.Permissions)
            {
                Permissions.Add(child);
            }
        }

        public void UpdatePermissionSelection(bool selected)
        {
            // Applies a check or uncheck to this node and its whole subtree. Checking recomputes
            // resource details from the current flags, and unchecking resets the node to
            // unrestricted and unselected.
            IsSelected = selected;

            if (IsSelected)
            {
                SetResourceDetails();
            }
            else
            {
                ResetPermissionSchemaDetails(false);
            }

            // Direct children are recursed after this node is handled. The notification comes last
            // so that it reflects the updated descendants.
            foreach (DrareDorPermissionSchemaModel child in Permissions)
            {
                child.UpdatePermissionSelection(selected);
            }

            RaisePropertyChanged(nameof(IsSelectedAllPermissions));
        }

        /// <summary>
        /// Recursive method used for updating restriction details of a permission.
        /// Method used in case of account administrator role fetched where paricular actions are restricted explicitly.
        /// </summary>
        /// <param name="permissions">List of permission</param>
        /// <param name="internalPrivilage">Current permission privilage</param>
        public void UpdatePermssion(List<string> permissions, string internalPrivilage = "")
        {
            // Walks one path segment per level and consumes the caller's list: ["a","b"] selects
            // child "a", then child "b" under it, and leaves the list empty.
            string name = permissions.FirstOrDefault();
            permissions.Remove(name);
            DrareDorPermissionSchemaModel permission = Permissions?.FirstOrDefault(child => child.Name.Trim(SLASH_CHARACTER) == name);

            if (permission != null)
            {
                // The node whose PrivilegeValue equals internalPrivilage is walked through but not
                // selected. A segment with no matching child ends the walk.
                if (!internalPrivilage.Equals(permission.PrivilegeValue))
                {
                    permission.IsSelected = true;
                }

                if (permissions?.Count > 0)
                {
                    permission.UpdatePermssion(permissions, internalPrivilage);
                }
            }
        }

        /// <summary>
        /// Parent permissions need to be updated in case of change in resource details in child permission schema.
        /// For example : if any of child permission resource state is marked as any, then all parent should have resource state as any.
        /// </summary>
        /// <param name="permissionSchemaMasterList">Root permission</param>
        public void UpdateParentPermissions(DrareDorPermissionSchemaModel permissionSchemaMasterList, ResourceState resourceState, bool isRemovableResources = true)
        {
            // Propagates upward after this node's state changed to resourceState.
            DrareDorPermissionSchemaModel parentPermission = GetParentPermission(permissionSchemaMasterList);
            if (parentPermission != null)
            {
                switch (resourceState)
                {
                    case ResourceState.ANY:
                    // An unrestricted child makes every ancestor unrestricted, provided the
                    // immediate parent is not NONE.
                    case ResourceState.CHILD_ANY:
                        ResetAllParentRestrictions(parentPermission, permissionSchemaMasterList);
                        return;

                    case ResourceState.SELECTED:
                        // MATCH_PARENT ancestors have no list of their own, so the walk skips to
                        // the first ancestor that does. If no such ancestor exists, propagation
                        // ends.
                        while (parentPermission.ResourceState == ResourceState.MATCH_PARENT)
                        {
                            parentPermission = parentPermission.GetParentPermission(permissionSchemaMasterList);
                            if (parentPermission == null) return;
                        }

                        switch (parentPermission.ResourceState)
                        {
                            // An allow-list under an allow-list makes the ancestor's list the
                            // union. For example, a child with {1,2} and an ancestor with {2,3}
                            // leave the ancestor with {2,3,1}.
                            case ResourceState.SELECTED:
                                var parentResources = parentPermission.Privilege.Resources ?? new List<DrareDorResourceModel>();
                                foreach (var resource in Privilege.Resources)
                                {
                                    if (!parentPermission.Privilege.ContainsResource(resource.ResourceId))
                                    {
                                        parentResources.Add(resource.Copy());
                                        parentPermission.Privilege.ResourceCount++;
                                    }
                                }
                                parentPermission.Privilege.Resources = parentResources;
                                break;

                            // An allow-list under an exclusion list is resolved by making every
                            // ancestor unrestricted. Other ancestor states fall through to the
                            // recompute below unchanged.
                            case ResourceState.EXCEPT_SELECTED:
                                ResetAllParentRestrictions(parentPermission, permissionSchemaMasterList);
                                return;
                        }
                        break;

                    case ResourceState.EXCEPT_SELECTED:
                        // MATCH_PARENT ancestors are skipped in the same way as for SELECTED.
                        while (parentPermission.ResourceState == ResourceState.MATCH_PARENT)
                        {
                            parentPermission = parentPermission.GetParentPermission(permissionSchemaMasterList);
                            if (parentPermission == null) return;
                        }

                        switch (parentPermission.ResourceState)
                        {
                            // An exclusion under an allow-list also resets all ancestors to
                            // unrestricted.
                            case ResourceState.SELECTED:
                                ResetAllParentRestrictions(parentPermission, permissionSchemaMasterList);
                                return;

                            // An exclusion under an exclusion keeps only the resources both
                            // exclude: a child excluding {1} under an ancestor excluding {1,2}
                            // leaves the ancestor excluding {1}. If isRemovableResources is false,
                            // the ancestor's list is left unchanged.
                            case ResourceState.EXCEPT_SELECTED:
                                var parentResources = parentPermission.Privilege.Resources?.Copy() ?? new List<DrareDorResourceModel>();

                                if (parentResources.Any())
                                {
                                    foreach (var parentResource in parentResources)
                                    {
                                        if (!Privilege.ContainsResource(parentResource.ResourceId))
                                        {
                                            var existedResource = parentPermission.Privilege.Resources.FirstOrDefault(resource => resource?.ResourceId.Equals(parentResource.ResourceId) ?? false);

                                            if (isRemovableResources)
                                            {
                                                parentPermission.Privilege.Resources.Remove(existedResource);
                                                parentPermission.Privilege.ResourceCount++;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                }

                // The ancestor reached, possibly after skipping, is recomputed and then propagates
                // its own new state further up, always with removals allowed.
                parentPermission.SetResourceDetails();
                parentPermission.UpdateParentPermissions(permissionSchemaMasterList, parentPermission.ResourceState, true);
            }
        }

        /// <summary>
        /// All child permissions need to be updated in case of change in resource details in parent permission schema.
        /// For example : if any of parent permissions resource state is marked as any, then all children should have resource state as any.
        /// </summary>
        /// <param name="permissionSchemaMasterList">Root permission</param>
        public void UpdateChildPermissions(DrareDorPermissionSchemaModel permissionSchemaMasterList)
        {
            // Propagates downward after this node's restriction changed; a leaf does nothing.
            if (Permissions.Any())
            {
                switch (this.ResourceState)
                {
                    case ResourceState.SELECTED:
                        foreach (DrareDorPermissionSchemaModel child in Permissions)
                        {
                            switch (child.ResourceState)
                            {
                                // Under an allow-list, a child allow-list is trimmed to the
                                // resources this node also allows.
                                case ResourceState.SELECTED:
                                    RemoveResourcesIfNotExistInCurrentPermission(child);
                                    break;
                                case ResourceState.EXCEPT_SELECTED:
                                    // A child exclusion list gets its flags cleared and is
                                    // recomputed from them.
                                    child.Privilege.Restricted = false;
                                    child.Privilege.ExcludeRestricted = false;
                                    child.SetResourceDetailsForCurrentPermission();
                                    break;
                                case ResourceState.MATCH_PARENT:
                                    // A MATCH_PARENT child loses its exclude flag. Then its
                                    // descendants' allow-lists are trimmed to this node's list,
                                    // and their exclusion lists are reset and recomputed.
                                    if (child.Privilege.ExcludeRestricted)
                                    {
                                        child.Privilege.ExcludeRestricted = false;
                                        child.SetResourceDetailsForCurrentPermission();
                                    }

                                    foreach (var childPermission in child.FlatPermissionList)
                                    {
                                        switch (childPermission.ResourceState)
                                        {
                                            case ResourceState.SELECTED:
                                                RemoveResourcesIfNotExistInCurrentPermission(childPermission);
                                                break;

                                            case ResourceState.EXCEPT_SELECTED:
                                                childPermission.ResetResourceRestrictions(child.Privilege.ExcludeRestricted);
                                                childPermission.SetResourceDetails();
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case ResourceState.EXCEPT_SELECTED:
                        foreach (var child in Permissions)
                        {
                            switch (child.ResourceState)
                            {
                                case ResourceState.EXCEPT_SELECTED:
                                    // Under an exclusion list, a child exclusion list gains every
                                    // resource this node excludes that it lacks.
                                    AddResourcesToChildIfExistInCurrentPermission(child);
                                    break;
                                case ResourceState.SELECTED:
                                    // A child allow-list becomes unrestricted with the exclude
                                    // flag set, and is recomputed.
                                    child.Privilege.Restricted = false;
                                    child.Privilege.ExcludeRestricted = true;
                                    child.SetResourceDetailsForCurrentPermission();
                                    break;
                                case ResourceState.MATCH_PARENT:
                                    // A MATCH_PARENT child gets the exclude flag. Its descendants'
                                    // allow-lists are reset, and their exclusion lists are
                                    // extended with this node's resources.
                                    if (!child.Privilege.ExcludeRestricted)
                                    {
                                        child.Privilege.ExcludeRestricted = true;
                                        child.SetResourceDetailsForCurrentPermission();
                                    }

                                    foreach (var childPermission in child.FlatPermissionList)
                                    {
                                        switch (childPermission.ResourceState)
                                        {
                                            case ResourceState.SELECTED:
                                                childPermission.ResetResourceRestrictions(child.Privilege.ExcludeRestricted);
                                                childPermission.SetResourceDetails();
                                                break;

                                            case ResourceState.EXCEPT_SELECTED:
                                                AddResourcesToChildIfExistInCurrentPermission(childPermission);
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    case ResourceState.MATCH_PARENT:
                        // A MATCH_PARENT node takes its parent's exclude flag, when a parent is
                        // found, and drops its own list.
                        DrareDorPermissionSchemaModel parentPermission = GetParentPermission(permissionSchemaMasterList);
                        if (parentPermission != null)
                        {
                            ResetResourceRestrictions(parentPermission.Privilege.ExcludeRestricted);
                            SetResourceDetailsForCurrentPermission();
                        }

                        foreach (var child in Permissions)
                        {
                            // MATCH_PARENT children copy this node's exclude flag. A child holding
                            // a consistent allow-list or exclusion list of its own is reset to
                            // unrestricted with this node's flag.
                            if (child.ResourceState == ResourceState.MATCH_PARENT)
                            {
                                child.Privilege.ExcludeRestricted = Privilege.ExcludeRestricted;
                            }
                            else if (!child.Privilege.ExcludeRestricted && child.ResourceState == ResourceState.SELECTED ||
                                     child.Privilege.ExcludeRestricted && child.ResourceState == ResourceState.EXCEPT_SELECTED)
                            {
                                child.ResetResourceRestrictions(Privilege.ExcludeRestricted);
                                SetResourceDetailsForCurrentPermission();
                            }
                        }
                        break;
                }

                // Once this level is adjusted, each direct child applies the same rules to its own
                // children, so the changes reach the whole subtree.
                foreach (DrareDorPermissionSchemaModel child in Permissions)
                {
                    child.UpdateChildPermissions(permissionSchemaMasterList);
                }
            }
        }

        /// <summary>
        /// Lets callers recompute the derived selection values from outside, because a child's
        /// selection change does not update its parent's values.
        /// </summary>
        internal void Refresh()
        {
            RaisePropertyChanged(nameof(IsSelectedAllPermissions));
            SetIsAtLeastOnePermissionSelected();
        }

        /// <summary>
        /// Sets resource state to ANY to all parent tree
        /// starting from parent permission to permission at level 0
        /// </summary>
        /// <param name="parentPermission">Parent permission</param>
        /// <param name="permissionSchemaMasterList">Root permission</param>
        private void ResetAllParentRestrictions(DrareDorPermissionSchemaModel parentPermission, DrareDorPermissionSchemaModel permissionSchemaMasterList)
        {
            // Nothing changes if the immediate parent is NONE.
            if (parentPermission.ResourceState != ResourceState.NONE)
            {
                // The walk ends when GetParentPermission returns null, so the master root itself
                // is never reached. Each ancestor is made unrestricted and recomputed, which turns
                // non-NONE ancestors below main-root level into ANY or CHILD_ANY and leaves NONE
                // ancestors as NONE.
                while (parentPermission != null)
                {
                    parentPermission.ResetResourceRestrictions();
                    parentPermission.SetResourceDetails();
                    parentPermission = parentPermission.GetParentPermission(permissionSchemaMasterList);
                }
            }
        }

        /// <summary>
        /// Granular resources are removed from child permission in case of change in   resources in parent permission.
        /// </summary>
        /// <param name="childPermission">Permission</param>
        private void RemoveResourcesIfNotExistInCurrentPermission(DrareDorPermissionSchemaModel childPermission)
        {
            // For example, a child allowing {1,2,3} under this node allowing {2} loses 1 and 3,
            // and its count drops by 2, before the child is recomputed. The loop runs over the
            // result of Copy(), not over the list it removes from.
            foreach (DrareDorResourceModel childResource in childPermission.Privilege.Resources.Copy())
            {
                if (!Privilege.ContainsResource(childResource.ResourceId))
                {
                    var existedResource = childPermission.Privilege.Resources.FirstOrDefault(resource => resource?.ResourceId.Equals(childResource.ResourceId) ?? false);
                    childPermission.Privilege.Resources.Remove(existedResource);
                    childPermission.Privilege.ResourceCount--;
                }
            }

            childPermission.SetResourceDetails();
        }

        /// <summary>
        /// Granular resources are added to child permission in case of change in   resources in parent permission.
        /// </summary>
        /// <param name="childPermission">Permission</param>
        private void AddResourcesToChildIfExistInCurrentPermission(DrareDorPermissionSchemaModel childPermission)
        {
            // Every resource this node excludes that the child lacks is added to the child as a
            // Copy() result, and then the child is recomputed.
            foreach (DrareDorResourceModel parentResource in Privilege.Resources.Copy())
            {
                if (!childPermission.Privilege.ContainsResource(parentResource.ResourceId))
                {
                    var existedResource = Privilege.Resources.FirstOrDefault(resource => resource?.ResourceId.Equals(parentResource.ResourceId) ?? false);
                    childPermission.Privilege.Resources.Add(existedResource.Copy());
                    childPermission.Privilege.ResourceCount--;
                }
            }

            childPermission.SetResourceDetails();
        }

        /// <summary>
        /// Reads direct children only, and stays false while AllowAllPermissions is true.
        /// </summary>
        private void SetIsAtLeastOnePermissionSelected() => IsAtLeastOnePermissionSelected = !AllowAllPermissions && (Permissions?.Any(permission => permission.IsSelected) ?? false);

        /// <summary>
        /// True when at least one direct child has any resource access; a node without children
        /// gets false.
        /// </summary>
        private void HandleResourceDetailsChange() => HasValidPermission = Permissions.Any(permission => permission.ResourceState != ResourceState.NONE);
    }
}
