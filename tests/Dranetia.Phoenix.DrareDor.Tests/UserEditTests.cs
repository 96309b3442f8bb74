using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Transport;
using Unity;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The users tab's edit of a user on the run's seeded system, through the add/edit user window's view model as the
    // window's markup resolves it from the start-up container.
    public partial class GrpcClientServiceTests
    {
        [Fact]
        public void AnEditedUsersNewPasswordIsTheOneTypedInTheEditBox()
        {
            Assert.NotEqual(0, TestSupport.RunSeed.Port);
            InStartUpContainer(container =>
            {
                container.RegisterInstance<IGrpcClientService>(_client);
                container.RegisterInstance<IUserLoginService>(_login);
                var site = container.Resolve<ISerenityClientService>();
                var harbour = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "admin", Password = "admin-pw" };
                container.Resolve<ISiteListManager>().SetSelection(harbour, false);
                Assert.Equal(SiteStatus.Ready, site.Authenticate(harbour).Result.Status);
                try
                {
                    var name = "user-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    Assert.True(site.AddUser(new DrareDorUserModel { Name = name }, "old-password").Result.IsSuccess);
                    // As the users tab opens its edit window (GlobalWindowManager.ShowEditVxUserWindow).
                    var user = site.GetUserByNameAsync(name, false).Result;
                    var edit = container.Resolve<AddUserWindowViewModel>();
                    edit.IsEditMode = true;
                    edit.OriginalUserInfo = user;
                    edit.IsBypassLdap = user.BypassLdap;
                    edit.Roles = new List<DrareDorRoleModel>(site.GetRolesAsync().Result);
                    edit.PopulateEditUserRoles();

                    // "Show password change", then Enter in the edit box; Save sends the window and the add and edit boxes.
                    edit.ShowPasswordChangeCommand.Execute(null);
                    var saveParameter = new object[] { null, new SimpleMaskedText(string.Empty), new SimpleMaskedText("new-password") };
                    edit.PasswordEnterCommand.Execute(saveParameter[2]);
                    Assert.True(edit.SaveCommand.CanExecute(saveParameter));
                    edit.SaveCommand.ExecuteAsync(saveParameter).Wait();

                    Assert.NotNull(new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", name, "new-password", 443, false, "DrareDor").Result);
                }
                finally
                {
                    site.Logout().Wait();
                }
            });
        }
    }
}
