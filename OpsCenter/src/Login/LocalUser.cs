/*
 * Represents a local administrator account as an ISerUser and IEmployeeInfo whose only state is
 * Name. Identity members return fixed values: domain ADMIN, first and last name Local Admin, no
 * roles, and a password that never expires. FriendlyName and UPN echo Name. Data objects come from
 * LocalDataObjectFile, while editing, saving, password changes and several permission checks throw
 * NotImplementedException, so callers must not reach them for this user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.UI.Util.LocalDataObjects;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Login
{
    public class LocalUser : ISerUser, IEmployeeInfo
    {
        /// <summary>
        /// Backs Name, and through it FriendlyName and UPN.
        /// </summary>
        string _name;

        #region ISerUser Members

        public LocalUser(string name)
        {
            Name = name;
        }

        /// <summary>
        /// CanDelete and CanEdit are always false for this account.
        /// </summary>
        public bool CanDelete
        {
            get { return false; }
        }

        public bool CanEdit { get { return false; } }

        public string Domain { get { return "ADMIN"; } }

        /// <summary>
        /// The identity setters throw NotImplementedException and the getters return constants, so
        /// these fields can't be changed on this object.
        /// </summary>
        public string EmployeeId { get { return String.Empty; } set { throw new NotImplementedException(); } }

        public string Id { get { return String.Empty; } set { throw new NotImplementedException(); } }

        public string FirstName { get { return "Local"; } set { throw new NotImplementedException(); } }

        public string FriendlyName { get { return Name; } }

        public bool IsDomainLocal { get { return false; } }

        /// <summary>
        /// Reports a local admin, yet HasAdministratorRole is false and Roles is empty, so the two
        /// kinds of check give different answers for this user.
        /// </summary>
        public bool IsLocalAdmin { get { return true; } }

        public string LastName { get { return "Admin"; } set { throw new NotImplementedException(); } }

        public string Name
        {
            get { return _name; }
            set
            {
                // The equality check only skips a redundant assignment; no change notification is
                // raised.
                if (_name != value)
                {
                    _name = value;
                }
            }
        }
        public bool HasAdministratorRole { get { return false; } }

        public string Note { get { return String.Empty; } set { throw new NotImplementedException(); } }

        /// <summary>
        /// MaxValue means the expiration date is never reached.
        /// </summary>
        public DateTime PasswordExpiration { get { return DateTime.MaxValue; } }

        public string PhoneNumber { get { return String.Empty; } }

        /// <summary>
        /// Each read returns a new empty list, so items a caller adds are lost on the next read;
        /// Roles below behaves the same way.
        /// </summary>
        public List<SerPhoneNumber> PhoneNumbers
        {
            get
            {
                return new List<SerPhoneNumber>();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public List<ISerRole> Roles
        {
            get
            {
                return new List<ISerRole>();
            }
        }

        public string UPN
        {
            get
            {
                return Name;
            }
        }

        public string Email { get { return string.Empty; } set { throw new NotImplementedException(); } }

        public bool IsRestrictedUser { get { return true; } }

        /// <summary>
        /// These members throw on read as well as on write, unlike the ones above whose getters
        /// return constants.
        /// </summary>
        public ISerUserAccount UserAccount { get { throw new NotImplementedException(); } }
        public string Type { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Dictionary<string, string> Links { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Dictionary<string, SerLimit> Limits { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public Task AddNewTag(string name, bool isPublic, System.Collections.Generic.IList<ISerDataSource> relatedDataSources)
        {
            throw new NotImplementedException();
        }

        public bool CanChangePassword()
        {
            return false;
        }

        public Task<SerenityResponse> ChangePassword(string newPassword, bool changePassword)
        {
            throw new NotImplementedException();
        }

        public Task ChangePassword(string currentPassword, string newPassword)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Completes with false without deleting anything, consistent with CanDelete.
        /// </summary>
        public Task<bool> DeleteAsync()
        {
            return Task.FromResult(false);
        }

        public Task<System.Collections.Generic.IList<ISerRole>> GetRolesAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ISerDataObjects> GetSerDataObjectsAsync()
        {
            // The objects are obtained synchronously and wrapped in a completed task.
            return Task.FromResult<ISerDataObjects>(LocalDataObjectFile.GetDataObjects());
        }

        public Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create)
        {
            // Passes Name so the local data file is looked up for this account; clientType and
            // create are forwarded unchanged.
            return Task.FromResult<ISerDataObjects>(LocalDataObjectFile.GetDataObjects(clientType, create, Name));
        }

        public Task<ISerUserAuth> GetUserAuthAsync()
        {
            throw new NotImplementedException();
        }

        private Task<ISerUserAccount> GetUserAccountAsync()
        {
            throw new NotImplementedException();
        }

        public Task<IAsyncCollection<ISerTag>> GetUserTags()
        {
            // No tags are stored for this user; each call returns a new, already-completed empty
            // collection.
            return Task.FromResult<IAsyncCollection<ISerTag>>(new LocalAsyncCollection<ISerTag>(new List<ISerTag>(), 1));
        }

        /// <summary>
        /// Private tags are refused, while public and folder tag permissions below are granted.
        /// </summary>
        public Task<bool> HasAddPrivateTagPermission()
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasAddPublicTagPermission()
        {
            return Task.FromResult(true);
        }

        public bool HasChangeRolePermission()
        {
            throw new NotImplementedException();
        }

        public bool HasEditPermission()
        {
            throw new NotImplementedException();
        }

        public bool IsSameAs(string userRepresentation)
        {
            throw new NotImplementedException();
        }

        public Task<bool> SaveAsync()
        {
            throw new NotImplementedException();
        }

        public bool HasDeletePermission()
        {
            throw new NotImplementedException();
        }
        #endregion

        public Task<bool> HasAddFolderTagPermission()
        {
            return Task.FromResult(true);
        }

        public Task AddNewFolderTag(string name, string parentId = null)
        {
            //Not Implemented
            throw new NotImplementedException();
        }

        #region ISerUser Members

        /// <summary>
        /// Calls made through ISerUser reach this explicit implementation rather than the private
        /// method above; both throw.
        /// </summary>
        Task<ISerUserAccount> ISerUser.GetUserAccountAsync()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ISerUser Members

        /// <summary>
        /// The field-metadata queries are not supported for this user and throw.
        /// </summary>
        public bool IsWritableFieldReadOnly(string propertyName)
        {
            throw new NotImplementedException();
        }

        public bool IsFieldSupported(string propertyName)
        {
            throw new NotImplementedException();
        }

        public ISerLimit GetLimit(string propertyName)
        {
            throw new NotImplementedException();
        }

        public T GetDefaultValue<T>(string propertyName, T fallbackValue)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
