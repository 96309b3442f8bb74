// Stand-in for the video server's client SDK (Dranetia.Serenity): a user of a system.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public interface ISerUser : Dranetia.Phoenix.Interfaces.User.IEmployeeInfo
    {
        bool CanDelete { get; }
        bool CanEdit { get; }
        string Domain { get; }
        string EmployeeId { get; set; }
        string Id { get; set; }
        string FirstName { get; set; }
        string FriendlyName { get; }
        bool IsDomainLocal { get; }
        bool IsLocalAdmin { get; }
        string LastName { get; set; }
        string Name { get; set; }
        bool HasAdministratorRole { get; }
        string Note { get; set; }
        DateTime PasswordExpiration { get; }
        string PhoneNumber { get; }
        List<SerPhoneNumber> PhoneNumbers { get; set; }
        List<ISerRole> Roles { get; }
        string UPN { get; }
        string Email { get; set; }
        bool IsRestrictedUser { get; }
        ISerUserAccount UserAccount { get; }
        string Type { get; set; }
        Dictionary<string, string> Links { get; set; }
        Dictionary<string, SerLimit> Limits { get; set; }
        Task AddNewTag(string name, bool isPublic, IList<ISerDataSource> relatedDataSources);
        bool CanChangePassword();
        Task<SerenityResponse> ChangePassword(string newPassword, bool changePassword);
        Task ChangePassword(string currentPassword, string newPassword);
        Task<bool> DeleteAsync();
        Task<IList<ISerRole>> GetRolesAsync();
        Task<ISerDataObjects> GetSerDataObjectsAsync();
        Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create);
        Task<ISerUserAuth> GetUserAuthAsync();
        Task<bool> HasAddPrivateTagPermission();
        Task<bool> HasAddPublicTagPermission();
        bool HasChangeRolePermission();
        bool HasEditPermission();
        bool IsSameAs(string userRepresentation);
        Task<bool> SaveAsync();
        bool HasDeletePermission();
        Task AddNewFolderTag(string name, string parentId = null);
        bool IsFieldSupported(string propertyName);
        ISerLimit GetLimit(string propertyName);
        T GetDefaultValue<T>(string propertyName, T fallbackValue);

        bool IsWritableFieldReadOnly(string arg0);

        Task<ISerUserAccount> GetUserAccountAsync();
    }
}
