// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a user a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreUser : ModifiableResource, ISerUser
    {
        internal StoreUser(SerenityStore store, string name, string password)
        {
            Store = store;
            Id = Guid.NewGuid().ToString();
            Name = name;
            Password = password;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        internal string Password { get; private set; }

        /// <summary>The user this handle answers for may change its own password, and another's when it may manage users.</summary>
        public bool CanChangePassword() => ActingUser()?.Id == Id || ActingUserHolds(PermissionId.ManageUsers);

        /// <summary>Changes the password when the current one is given right; else the server refuses.</summary>
        public Task ChangePassword(string currentPassword, string newPassword)
        {
            if (currentPassword != Password)
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.WrongCredentials);
            }

            SetPassword(newPassword);
            return Task.CompletedTask;
        }

        public Task<SerenityResponse> ChangePassword(string newPassword, bool changePassword)
        {
            SetPassword(newPassword, changePassword);
            return Task.FromResult(new SerenityResponse(true, null, null));
        }

        /// <summary>Sets the password, unexpired unless it must be changed at the next login, on the store's own user (on the run's latest state) and on this handle; tells subscribers.</summary>
        private void SetPassword(string password, bool mustChange = false)
        {
            var own = (StoreUser)(Origin ?? this);
            Store.Change(() =>
            {
                own.PasswordExpiration = PasswordExpiration = mustChange ? DateTime.UtcNow : DateTime.MaxValue;
                return own.Password = Password = password;
            });

            Store.Publish("admin/user_new_password", Id, null, Name);
        }

        internal override PermissionId? EditPermission => PermissionId.ManageUsers;

        internal override bool SaveToStore() =>
            Store.Save(this, Store.UserList, "user", Id, null, new Dictionary<string, object> { ["name"] = Name });

        internal override bool DeleteFromStore() => Store.Delete(this, Store.UserList, "user", Id);

        public Task AddNewTag(string name, bool isPublic, IList<ISerDataSource> relatedDataSources)
        {
            Store.AddTag(name, isPublic ? null : Name, false, null, relatedDataSources?.Select(d => d.ID));
            return Task.CompletedTask;
        }

        public Task AddNewFolderTag(string name, string parentId = null)
        {
            Store.AddTag(name, Name, true, parentId, null);
            return Task.CompletedTask;
        }

        public bool IsSameAs(string userRepresentation) => string.Equals(userRepresentation, Name, StringComparison.OrdinalIgnoreCase);
    }
}
