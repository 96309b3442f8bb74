// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewUser
    {
        public bool AllowRunAs { get; set; }

        public bool BypassLdap { get; set; }

        public bool ChangePassword { get; set; }

        public string Email { get; set; }

        public string EmployeeId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Name { get; set; }

        public string NewUserId { get; set; }

        public string Notes { get; set; }

        public string Password { get; set; }

        public bool PasswordExpirationDisabled { get; set; }

        public List<ISerPhoneNumber> PhoneNumbers { get; set; }
    }
}
