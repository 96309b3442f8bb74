// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the account settings of a user.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    /// <summary>Kept on the user; saving it saves the user. Editable by whoever may manage users.</summary>
    public class StoreUserAccount : ISerUserAccount
    {
        private readonly StoreUser _user;

        internal StoreUserAccount(StoreUser user)
        {
            _user = user;
        }

        public bool AllowRunAs { get; set; }

        public bool BypassLdap { get; set; }

        public bool CanEdit => _user.HasEditPermission();

        public bool Enabled { get; set; }

        public bool PasswordExpirationDisabled { get; set; }

        public bool IsWritableFieldReadOnly(string arg0) => !CanEdit;

        public async Task<SerenityResponse> SaveAsync() => new SerenityResponse(await _user.SaveAsync(), null, null);
    }
}
