/*
 * Adapts a library ISerUser to this program's ISerUser. Each property reads through to the wrapped
 * user on every access; Upn comes from the library's UPN. Equals matches two users on Name,
 * FirstName, LastName and Upn.
 */
using System;


using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;

namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    class SerUser : ISerUser
    {
        private readonly Dranetia.Serenity.Interfaces.ISerUser _user = null;

        public SerUser(Dranetia.Serenity.Interfaces.ISerUser user)
        {
            _user = user;
        }

        public String FirstName
        {
            get { return _user.FirstName; }
        }

        public String LastName
        {
            get { return _user.LastName; }
        }

        public String Name
        {
            get { return _user.Name; }
        }

        public String Upn
        {
            get { return _user.UPN; }
        }

        public Boolean Equals(ISerUser user)
        {
            if (user == null)
            {
                return false;
            }

            // All four strings are compared with ==, which is ordinal and case-sensitive. This
            // overload does not override object.Equals.
            return (user.Name == Name &&
                user.FirstName == FirstName &&
                user.LastName == LastName &&
                user.Upn == Upn);
        }
    }
}
