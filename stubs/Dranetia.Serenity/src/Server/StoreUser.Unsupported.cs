// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerUser that the
// in-memory server does not hold, beside those it answers (their comments say from what). Properties keep what is set;
// calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreUser
    {
        public string Domain { get; set; }

        public string EmployeeId { get; set; }

        public string FirstName { get; set; }

        public string FriendlyName { get; set; }

        public bool IsDomainLocal { get; set; }

        public bool IsLocalAdmin { get; set; }

        public string LastName { get; set; }

        public bool HasAdministratorRole { get; set; }

        public string Note { get; set; }

        /// <summary>When the password expires (MaxValue: never); a login after it is refused until the password is changed.</summary>
        public DateTime PasswordExpiration { get; set; } = DateTime.MaxValue;

        /// <summary>The first of the user's phone numbers (what the client stores them as).</summary>
        public string PhoneNumber => PhoneNumbers?.FirstOrDefault()?.Number;

        public List<SerPhoneNumber> PhoneNumbers { get; set; }

        public List<ISerRole> Roles { get; set; }

        /// <summary>The user's name, as a tag's OwnerUPN is its owner's.</summary>
        public string UPN => Name;

        public string Email { get; set; }

        public bool IsRestrictedUser { get; set; }

        public ISerUserAccount UserAccount { get; set; }

        public Task<ISerUserAccount> GetUserAccountAsync() => Task.FromResult(UserAccount);

        public string Type { get; set; }

        public Dictionary<string, string> Links { get; set; }

        public Dictionary<string, SerLimit> Limits { get; set; }

        public bool IsFieldSupported(string propertyName) => throw Unsupported();

        public ISerLimit GetLimit(string propertyName) => throw Unsupported();

        public T GetDefaultValue<T>(string propertyName, T fallbackValue) => throw Unsupported();

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
