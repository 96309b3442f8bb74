// Stand-in for the video server's client SDK (Dranetia.Serenity): base of the resources a client may change.
namespace Dranetia.Serenity.Resources
{
    using System.Reflection;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Server;

    /// <summary>
    /// A resource that is saved to, or deleted from, the store of the system that handed it out.
    /// A resource that no system handed out (made by the client itself) has nowhere to go and is refused, as is a change
    /// the roles of the user it answers for don't permit. The store's own object answers for the user of the session this
    /// process registered for the system; any other session is handed copies that answer for its own user (<see cref="Holder"/>).
    /// </summary>
    public abstract class ModifiableResource : IModifiableResource
    {
        /// <summary>The system store that holds this resource, set when the system hands it out.</summary>
        internal SerenityStore Store { get; set; }

        /// <summary>The user a copy handed to a session other than the registered one answers for; null on the store's own object.</summary>
        internal StoreUser Holder { get; private set; }

        /// <summary>The store's own object a copy was made from; null on the store's own object.</summary>
        internal ModifiableResource Origin { get; private set; }

        /// <summary>A copy's origin as it was handed out (or last saved), to tell which fields the copy changed.</summary>
        private ModifiableResource _handed;

        public virtual bool CanEdit => Store != null && Permits(EditPermission);

        public virtual bool CanDelete => Store != null && Permits(DeletePermission);

        public virtual Task<bool> SaveAsync() => Task.FromResult(CanEdit && SaveOwn());

        public virtual Task<bool> DeleteAsync() => Task.FromResult(CanDelete && (Origin ?? this).DeleteFromStore());

        /// <summary>The permission a user needs to change this kind of resource; none: any logged-in user.</summary>
        internal virtual PermissionId? EditPermission => null;

        internal virtual PermissionId? DeletePermission => EditPermission;

        /// <summary>The user this resource answers for: a copy's holder, else the registered session's user.</summary>
        internal StoreUser ActingUser() => Holder ?? Store?.ActingUser();

        internal bool ActingUserHolds(PermissionId permission) => ActingUser()?.Holds(permission) == true;

        private bool Permits(PermissionId? permission) => permission == null || ActingUserHolds(permission.Value);

        /// <summary>What a session of this user is handed: the store's own object for the registered session's user (or none), else a copy.</summary>
        internal ModifiableResource CopyFor(StoreUser user)
        {
            var own = Origin ?? this;
            if (Store == null ? user == null : Store.HandsOwnTo(user))
            {
                return own;
            }

            var copy = (ModifiableResource)own.MemberwiseClone();
            copy.Holder = user;
            copy.Origin = own;
            copy._handed = (ModifiableResource)own.MemberwiseClone();
            return copy;
        }

        /// <summary>The store's own object, with the fields this copy changed written onto it first.</summary>
        internal ModifiableResource Own()
        {
            if (Origin != null)
            {
                CopyFields(this, Origin, _handed);
            }

            return Origin ?? this;
        }

        /// <summary>Saves the store's own object; a copy then reads back what the save recorded.</summary>
        internal bool SaveOwn()
        {
            var saved = Own().SaveToStore();
            if (Origin != null)
            {
                CopyFields(Origin, this, null);
                _handed = (ModifiableResource)Origin.MemberwiseClone();
            }

            return saved;
        }

        /// <summary>Writes this resource to its store; each kind of resource says how.</summary>
        internal virtual bool SaveToStore() => false;

        internal virtual bool DeleteFromStore() => false;

        /// <summary>Writes the fields of a resource's kind onto another object of it: all, or those that differ from the unchanged one.</summary>
        private static void CopyFields(ModifiableResource from, ModifiableResource to, ModifiableResource unchanged)
        {
            for (var type = from.GetType(); type != typeof(ModifiableResource); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    if (unchanged == null || !Equals(value, field.GetValue(unchanged)))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }
    }

    internal static class ModifiableResourceHandOut
    {
        /// <summary>The resource as a session of this user gets it (see <see cref="ModifiableResource.CopyFor"/>); others as they are.</summary>
        internal static T HandedTo<T>(this T resource, StoreUser user) where T : class =>
            resource is ModifiableResource modifiable ? (T)(object)modifiable.CopyFor(user) : resource;
    }
}
