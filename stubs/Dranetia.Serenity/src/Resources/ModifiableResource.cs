// Stand-in for the video server's client SDK (Dranetia.Serenity): base of the resources a client may change.
namespace Dranetia.Serenity.Resources
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    /// <summary>
    /// A resource that is saved to, or deleted from, the store of the system that handed it out.
    /// A resource that no system handed out (made by the client itself) has nowhere to go and is refused, as is a change
    /// the logged-in user's roles don't permit.
    /// </summary>
    public abstract class ModifiableResource : IModifiableResource
    {
        /// <summary>The system store that holds this resource, set when the system hands it out.</summary>
        internal Server.SerenityStore Store { get; set; }

        public virtual bool CanEdit => Store != null && Permits(EditPermission);

        public virtual bool CanDelete => Store != null && Permits(DeletePermission);

        public virtual Task<bool> SaveAsync() => Task.FromResult(CanEdit && SaveToStore());

        public virtual Task<bool> DeleteAsync() => Task.FromResult(CanDelete && DeleteFromStore());

        /// <summary>The permission a user needs to change this kind of resource; none: any logged-in user.</summary>
        internal virtual PermissionId? EditPermission => null;

        internal virtual PermissionId? DeletePermission => EditPermission;

        private bool Permits(PermissionId? permission) => permission == null || Store.ActingUserHolds(permission.Value);

        /// <summary>Writes this resource to its store; each kind of resource says how.</summary>
        internal virtual bool SaveToStore() => false;

        internal virtual bool DeleteFromStore() => false;
    }
}
