using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Primitives;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The VX-site operations of the configuration app (users, roles, licence) through its client service, logged in to a
    // system of the in-memory stand-in server; the app's own windows and site list are substitutes.
    // The stand-in's sessions are the process's (a log-out ends them all): the seeded site's tests run apart from these.
    [Collection("Stand-in sessions")]
    public class VxSiteUserManagementTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;
        private readonly SerClientFactory _factory = new SerClientFactory(null, new SerenitySerializer());
        private readonly ISecurityManager _security = Substitute.For<ISecurityManager>();

        public VxSiteUserManagementTests()
        {
            _store = SerenityStore.ForHost(_host);
            var admin = (StoreUser)_store.AddUser("admin", "admin-pw");
            admin.Roles = new[] { (ISerRole)_store.AddRole("Administrators", PermissionId.FULLRIGHTS) }.ToList();
            var repository = Substitute.For<ISerRepository>();
            repository.ConnectionStore.Returns(new SerenityConnectionStore());
            _security.Repository.Returns(repository);
        }

        private async Task<CustomSerenityClientService> LogIn(string user, string password)
        {
            var client = await _factory.CreateClientAsync(_host, user, password, 443, false, "DrareDor");
            _security.SerSystem.Returns(client.CachedSystem);
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Dispatch(Arg.Any<Action>(), Arg.Any<System.Windows.Threading.DispatcherPriority>())).Do(call => call.Arg<Action>()());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { Address = _host });
            return new CustomSerenityClientService(_factory, Substitute.For<IGrpcClientService>(), sites,
                dispatcher, _security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null),
                new UserSession(sites, _security, null), Substitute.For<Common.Interfaces.IFileIO>(), new Lazy<ISerenityDeviceChangeService>(() => null));
        }

        [Fact]
        public async Task AnAddedUserIsListedWithTheRoleAssignedAndLogsInWithItsPassword()
        {
            var service = await LogIn("admin", "admin-pw");
            var operators = _store.AddRole("Operators", PermissionId.Playback);

            var added = await service.AddUser(new DrareDorUserModel { Name = " jane ", FirstName = "Jane", AllowRunAs = true }, "jane-pw");
            Assert.True(added.IsSuccess);
            Assert.True(await service.AssignRole("jane", operators.Id));
            Assert.False((await service.AddUser(new DrareDorUserModel { Name = "JANE" }, "x")).IsSuccess);

            var listed = new List<DrareDorUserModel>();
            await service.GetUsersAsync(listed.AddRange);
            var jane = listed.Single(u => u.Name == "jane");
            Assert.Equal(("Jane", true, "Operators"), (jane.FirstName, jane.AllowRunAs, jane.Role));
            Assert.NotNull(await _factory.CreateClientAsync(_host, "jane", "jane-pw", 443, false, "DrareDor"));

            Assert.True(await service.RemoveRole("jane", operators.Id));
            Assert.Null((await service.GetUserByNameAsync("jane", true)).Role);
        }

        [Fact]
        public async Task ARoleIsAddedOnceListedAndDeleted()
        {
            var service = await LogIn("admin", "admin-pw");

            Assert.True((await service.AddRole(new DrareDorRoleModel { Name = "Guards" })).IsSuccess);
            var conflict = await service.AddRole(new DrareDorRoleModel { Name = "guards" });
            Assert.Equal((false, SerenityCode.Conflict), (conflict.IsSuccess, conflict.Code));

            var schema = await service.GetAllPermissionSchemaAsync();
            var accounts = schema.FlatPermissionList.Single(p => p.PrivilegeValue == "/usr/accounts");
            var added = await service.AddRoleDetails(new DrareDorRoleModel { Name = "Account managers" }, new List<DrareDorPermissionSchemaModel> { accounts });
            Assert.Equal((RoleResponseStatus.CREATED, "/usr/accounts"), (added.ResponseStatus, added.RoleDetails.PermissionsList.Single()));

            var guards = (await service.GetRolesAsync()).Single(r => r.Name == "Guards");
            Assert.Equal(DeleteRoleResponseType.DELETED, await service.DeleteRole(guards));
            Assert.DoesNotContain(await service.GetRolesAsync(), r => r.Name == "Guards");
            Assert.Equal(DeleteRoleResponseType.NOT_FOUND, await service.DeleteRole(guards));
        }

        // The roles page's Save of a role whose unrestricted privilege no longer excludes restricted sources (it matches a
        // parent that now allows only selected ones).
        [Fact]
        public async Task ARolesPrivilegeNoLongerExcludingRestrictedSourcesIsSavedSo()
        {
            var service = await LogIn("admin", "admin-pw");
            var stored = _store.AddRole("Account managers", PermissionId.ManageUsers);
            stored.Privileges.Single().ExcludeRestricted = true;
            await stored.SaveAsync();

            var accounts = (await service.GetAllPermissionSchemaAsync()).FlatPermissionList.Single(p => p.PrivilegeValue == "/usr/accounts");
            var role = (await service.GetRolesAsync()).Single(r => r.Name == "Account managers");
            var updated = await service.UpdateRoleDetails(role, new List<DrareDorPermissionSchemaModel> { accounts });
            Assert.Equal((RoleResponseStatus.UPDATED, false), (updated.ResponseStatus, updated.RoleDetails.AssignedPrivileges.Single().ExcludeRestricted));
        }

        // The roles page's Duplicate (UserManagementViewModel) names a copy of a numbered copy, whose first copy name the
        // site already holds, with the next free number.
        [Fact]
        public async Task ADuplicateOfANumberedCopyOfARoleTakesTheNextFreeNumber()
        {
            var service = await LogIn("admin", "admin-pw");
            _store.AddRole("Guards - Copy (2)", PermissionId.Playback);
            _store.AddRole("Guards - Copy (2) - Copy", PermissionId.Playback);
            var names = (await service.GetRolesAsync()).Select(r => r.Name).ToList();

            var copyName = new CopyFileNameGenerator(new Common.Disk.FileIO()).GetNextName("Guards - Copy (2)", 50, names);
            Assert.Equal("Guards - Copy (3) - Copy", copyName);
        }

        [Fact]
        public async Task ASitesPermissionsFollowTheRolesTheUserIsGiven()
        {
            _store.AddUser("jane", "jane-pw");
            var roleManagers = _store.AddRole("Role managers", PermissionId.ManageRoles);
            var site = new SystemModel { Address = _host, Port = 443, Username = "jane", Password = "jane-pw" };

            var before = await (await LogIn("admin", "admin-pw")).Authenticate(site);
            Assert.Equal((SiteStatus.Ready, false, false), (before.Status, before.HasManageRolesPermission, before.HasUserPermission));

            Assert.True(await (await LogIn("admin", "admin-pw")).AssignRole("jane", roleManagers.Id));

            var after = await (await LogIn("admin", "admin-pw")).Authenticate(site);
            Assert.Equal((true, true, false), (after.HasManageRolesPermission, after.HasAddRolePermission, after.HasUserPermission));
        }

        [Fact]
        public async Task ALicenceActivationIsRefusedAndDevicesAreCommissionedOnlyOnALicensedSystem()
        {
            var service = await LogIn("admin", "admin-pw");
            var camera = _store.AddDevice("Lobby", "127.0.0.1", Dranetia.Serenity.Interfaces.DeviceType.Camera);

            var activation = await service.ActivateLicenseAsync(new LicenseActivationModel { ActivationId = "ACT-1", Count = 4 });
            Assert.Equal((false, SerenityCode.InvalidLicense), (activation.IsSuccess, activation.Code));
            Assert.False((await service.UploadLicenseFile("license.bin")).IsSuccess);
            Assert.Equal(SystemType.Unlicensed, StoreLicense.Of(_store).System_Type);
            Assert.Equal(SerenityCode.LicenseRequired, (await service.CommissionDevices(new[] { camera.Id })).Code);

            StoreLicense.Of(_store).System_Type = SystemType.Physical;
            Assert.True((await service.CommissionDevices(new[] { camera.Id })).IsSuccess);
            Assert.True(camera.Commissioned);
        }

        [Fact]
        public async Task ATimeTableARuleAndARecordingScheduleAreSavedAndReadBack()
        {
            var service = await LogIn("admin", "admin-pw");
            var lobby = _store.AddDataSource("Lobby", 1);

            var nights = new DrareDorTimeTableModel { Name = "Nights" };
            nights.WeeklyTimeRanges.Add(new TimeRange(DayOfWeek.Monday, TimeSpan.FromHours(20), TimeSpan.FromHours(23)));
            Assert.Equal(AddTimeTableResponseType.ADDED, await service.AddTimeTable(nights));
            var range = (await service.GetTimeTablesAsync()).Single(t => t.Name == "Nights").WeeklyTimeRanges.Single();
            Assert.Equal((DayOfWeek.Monday, TimeSpan.FromHours(20)), (range.Day, range.From));

            var rule = new DrareDorRuleModel { Name = "Door", Enabled = true, TimeTableIds = new List<string> { nights.Id } };
            Assert.Equal(AddRuleResponseType.ADDED, await service.AddRule(rule));
            var saved = await service.GetRuleAsync(rule.Id);
            Assert.Equal(("Door", true, nights.Id), (saved.Name, saved.Enabled, saved.TimeTableIds.Single()));
            Assert.Equal(DeleteRuleResponseType.DELETED, await service.DeleteRule("Door", rule.Id));
            Assert.Null(await service.GetRuleAsync(rule.Id));

            var schedule = new DrareDorScheduleModel { Name = "Night recording" };
            Assert.Equal(AddScheduleResponseType.ADDED, await service.AddSchedule(schedule));
            Assert.Equal(AddScheduleResponseType.DUPLICATE, await service.AddSchedule(new DrareDorScheduleModel { Name = "night recording" }));
            Assert.True(await service.LinkScheduleDataSources(schedule.Name, schedule.Id, new List<string> { lobby.ID }));
            Assert.Equal(lobby.ID, (await service.GetScheduleByNameAsync(null, schedule.Id)).Sources.Single().ID);
            Assert.Contains(await service.GetSchedulesAsync(), s => s.Id == schedule.Id);
        }

        [Fact]
        public async Task AReportTemplateSavedFromASchemaGeneratesAReportOfItsFields()
        {
            var service = await LogIn("admin", "admin-pw");
            _store.AddReportSchema(SerReportType.User, "Users", SerReportFieldType.UserName, SerReportFieldType.FirstName);
            ((StoreUser)_store.AddUser("jane", "pw")).FirstName = "Jane, Q";

            var site = await service.GetReportSchemasAndTemplates();
            var template = new ReportTemplateModel { ReportSchema = site.ReportSchemas.Single() };
            var added = await service.AddReportTemplate(template, null, site.SerReportTemplates);
            Assert.Equal(ReportTemplateValidationStatus.VALID, added.Status);
            template.TemplateId = added.TemplateId;
            Assert.Equal("Users", (await service.GetReportSchemasAndTemplates()).ReportTemplates.Single().ReportSchema.Title);

            var report = await service.GenerateReport(template, "Weekly", (await service.GetAllReportFiles()).SerReports);
            var data = new System.IO.MemoryStream();
            Assert.True(await service.WriteReportData(report, data));
            Assert.Equal("UserName,FirstName\r\nadmin,\r\njane,\"Jane, Q\"\r\n", System.Text.Encoding.UTF8.GetString(data.ToArray()));

            Assert.True(await service.RemoveReport(report));
            Assert.Empty((await service.GetAllReportFiles()).Reports);
        }

        // The reports tab's template loaded again from the site is the same template, also in a hashed collection.
        [Fact]
        public async Task AReportTemplateLoadedTwiceIsFoundInAHashedSetOfTheFirstLoad()
        {
            var service = await LogIn("admin", "admin-pw");
            _store.AddReportSchema(SerReportType.User, "Users", SerReportFieldType.UserName);
            var site = await service.GetReportSchemasAndTemplates();
            await service.AddReportTemplate(new ReportTemplateModel { ReportSchema = site.ReportSchemas.Single() }, null, site.SerReportTemplates);

            var first = (await service.GetReportSchemasAndTemplates()).ReportTemplates.Single();
            var second = (await service.GetReportSchemasAndTemplates()).ReportTemplates.Single();
            Assert.Equal(first, second);
            Assert.Contains(second, new HashSet<ReportTemplateModel> { first });
        }

        [Fact]
        public async Task AReportTemplateSavedForTheLastWeekLoadsForTheLastWeek()
        {
            var service = await LogIn("admin", "admin-pw");
            _store.AddReportSchema(SerReportType.Event, "Events", SerReportFieldType.EventType);

            var site = await service.GetReportSchemasAndTemplates();
            var template = new ReportTemplateModel { ReportSchema = site.ReportSchemas.Single() };
            template.ReportSchema.ReportTimeRange = ReportTimeRangeType.LAST_WEEK;
            Assert.Equal(ReportTemplateValidationStatus.VALID, (await service.AddReportTemplate(template, null, site.SerReportTemplates)).Status);

            // A fixed range is stored as a duration alone; it loads as the range it was saved as.
            var loaded = (await service.GetReportSchemasAndTemplates()).ReportTemplates.Single().ReportSchema;
            Assert.Equal(ReportTimeRangeType.LAST_WEEK, loaded.ReportTimeRange);
        }
    }
}
