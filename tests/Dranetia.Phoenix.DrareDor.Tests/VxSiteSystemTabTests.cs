using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.TimeTableControl;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The monitor walls tab, the system tab's general settings, database backups and LDAP directory,
    // and a rule's trigger and response through 004's client service, logged in to a system of the SDK
    // stand-in.
    [Collection("Stand-in sessions")]
    public class VxSiteSystemTabTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;
        private readonly SerClientFactory _factory = new SerClientFactory(null, new SerenitySerializer());
        private ISerSystem _system;

        public VxSiteSystemTabTests()
        {
            _store = SerenityStore.ForHost(_host);
            var admin = (StoreUser)_store.AddUser("admin", "admin-pw");
            admin.Roles = new[] { (ISerRole)_store.AddRole("Administrators", PermissionId.FULLRIGHTS) }.ToList();
        }

        private async Task<CustomSerenityClientService> LogIn(string user, string password)
        {
            // The user before signs out first, as 004's logout does (UserSession.Logout).
            new SerenityConnectionStore().RemoveConnection(SerenityStore.ForHost(_host).Id);
            var client = await _factory.CreateClientAsync(_host, user, password, 443, false, "DrareDor");
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(_system = client.CachedSystem);
            security.Repository.Returns(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { Address = _host, SystemId = _store.Id });
            return new CustomSerenityClientService(_factory, Substitute.For<IGrpcClientService>(), sites, Substitute.For<IDispatcher>(),
                security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null), Substitute.For<IUserSession>(),
                Substitute.For<Common.Interfaces.IFileIO>(), new Lazy<ISerenityDeviceChangeService>(() => null));
        }

        [Fact]
        public async Task AMonitorWallIsAddedWithAMonitorPlacedOnItListedAndDeleted()
        {
            var service = await LogIn("admin", "admin-pw");
            var monitor = ((ISerSystemInternal)_system).AddMonitor(_store.AddDevice("Desk", "127.0.0.1", Dranetia.Serenity.Interfaces.DeviceType.Any).Id, 1, "Left", CellLayout.Single);

            var wall = new MonitorWallModel { Name = "Control room" };
            Assert.Equal(AddMonitorWallResponseType.ADDED, await service.AddMonitorWall(wall));
            wall.Positions.Add(new MonitorPositionModel(new MonitorModel { Id = monitor.Id }) { Left = 160 });
            Assert.True(await service.EditMonitorWall(wall));

            var listed = Assert.Single(await service.GetMonitorWallsAsync());
            var position = Assert.Single(listed.Positions);
            Assert.Equal(("Control room", "Left", 160), (listed.Name, position.Monitor.Name, position.Left));
            Assert.Equal(DeleteMonitorWallResponseType.DELETED, await service.DeleteMonitorWall(wall.Name, wall.Id));
            Assert.Equal(DeleteMonitorWallResponseType.NOT_FOUND, await service.DeleteMonitorWall(wall.Name, wall.Id));

            // A user whose roles don't let them manage monitor walls adds none.
            _store.AddUser("jane", "jane-pw");
            Assert.Equal(AddMonitorWallResponseType.FAILED, await (await LogIn("jane", "jane-pw")).AddMonitorWall(new MonitorWallModel { Name = "Lobby" }));
        }

        [Fact]
        public async Task ANewMonitorWallTheSiteRefusesStaysInTheEditorWithAnError()
        {
            await LogIn("admin", "admin-pw");
            var monitor = ((ISerSystemInternal)_system).AddMonitor(_store.AddDevice("Desk", "127.0.0.1", Dranetia.Serenity.Interfaces.DeviceType.Any).Id, 1, "Left", CellLayout.Single);
            // A user whose roles don't let them manage monitor walls: the site refuses the add.
            _store.AddUser("jane", "jane-pw");
            var windows = Substitute.For<IGlobalWindowManager>();
            var tab = new Tabs.MonitorWalls.MonitorWallsViewModel(windows, await LogIn("jane", "jane-pw"), Substitute.For<ISiteListManager>(),
                Substitute.For<ISchedulerFactory>(), Substitute.For<IAppEnvironment>());

            await tab.AddMonitorWallCommand.ExecuteAsync(null);
            tab.ActiveEditMonitorWall.Name = "Lobby";
            tab.ActiveEditMonitorWall.Positions.Add(new MonitorPositionModel(new MonitorModel { Id = monitor.Id }) { Left = 160 });
            await tab.SaveMonitorWallCommand.ExecuteAsync(null);

            // The user is told, and the wall stays in the editor to save again.
            windows.Received(1).ShowErrorDialog(Arg.Any<string>(), Dranetia.Phoenix.Common.Resources.PhoenixStrings.MonitorWallSavedFailedLabel);
            Assert.Equal("Lobby", tab.ActiveEditMonitorWall?.Name);
        }

        [Fact]
        public async Task ABackupIsMadeInTheTestedLocationListedAndDeleted()
        {
            var service = await LogIn("admin", "admin-pw");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "backups-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var settings = await service.GetDbBackupsAsync();
                settings.Path = Path.Combine(folder, "missing");
                Assert.False(await service.CheckDbBackupStorageLocationAsync(settings, null));
                Assert.False(await service.ExecuteUnscheduledBackup());

                settings.Path = folder;
                Assert.True(await service.CheckDbBackupStorageLocationAsync(settings, null));
                Assert.True(await service.UpdateDbBackups(settings, new SimpleMaskedText("share-pw")));
                Assert.True(await service.ExecuteUnscheduledBackup());

                var backup = Assert.Single((await service.GetDbBackupsAsync()).Backups);
                Assert.Single(Directory.GetFiles(folder));
                Assert.Equal(DeleteDbBackupResponseType.DELETED, await service.DeleteDbBackup(backup));
                Assert.Empty(Directory.GetFiles(folder));
                Assert.Empty((await service.GetDbBackupsAsync()).Backups);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task LdapSettingsAreSavedReadBackAndTestedAgainstTheDirectoryServer()
        {
            var service = await LogIn("admin", "admin-pw");
            var directory = new TcpListener(IPAddress.Loopback, 0);
            directory.Start();
            var port = ((IPEndPoint)directory.LocalEndpoint).Port;

            Assert.True((await service.SetLdapConfigAsync(new LdapModel { ServerName = "127.0.0.1", ServerPort = port, BaseDn = "dc=site", Enabled = true })).IsSuccess);
            var saved = await service.GetLdapConfigAsync();
            Assert.Equal(("127.0.0.1", port, "dc=site", true), (saved.ServerName, saved.ServerPort, saved.BaseDn, saved.Enabled));
            Assert.True((await service.CheckLdapConnectionAsync(saved, "admin", "admin-pw")).IsSuccess);

            // No directory server listening any more: the test fails.
            directory.Stop();
            Assert.False((await service.CheckLdapConnectionAsync(saved, "admin", "admin-pw")).IsSuccess);
        }

        [Fact]
        public async Task GeneralSettingsAreSavedAndReadBack()
        {
            // What ManageSystemViewModel's Save sends for a changed name, time server and bookmark settings.
            var service = await LogIn("admin", "admin-pw");
            Assert.True(await service.UpdateSystemName("Harbour"));
            var time = await service.GetConfigTimeAsync();
            time.NTPServerName = "ntp.harbour";
            Assert.True(await service.UpdateConfigTime(time));
            var bookmark = await service.GetConfigBookmarkAsync();
            (bookmark.IsAutoUnlockEnabled, bookmark.AutoUnlockDays, bookmark.RetentionDays) = (false, 12, 40);
            Assert.True(await service.UpdateConfigBookmark(bookmark));

            service = await LogIn("admin", "admin-pw");
            Assert.Equal(("Harbour", "ntp.harbour"), (_system.Name, (await service.GetConfigTimeAsync()).NTPServerName));
            var saved = await service.GetConfigBookmarkAsync();
            // Auto unlock switched off is stored as 0 days and shown as the default again.
            Assert.Equal((false, ConfigBookmarkModel.AUTO_UNLOCK_DEFAULT, 40), (saved.IsAutoUnlockEnabled, saved.AutoUnlockDays, saved.RetentionDays));
        }

        [Fact]
        public async Task ARuleIsSavedWithATriggerAndAResponseAndReadBack()
        {
            var service = await LogIn("admin", "admin-pw");
            _store.AddSituation("test/door_forced", "Door forced", true, false);
            var lobby = _store.AddDataSource("Lobby", 1);
            var rule = new DrareDorRuleModel { Name = "Door", Enabled = true };
            Assert.Equal(AddRuleResponseType.ADDED, await service.AddRule(rule));

            // The trigger window's choice and the response window's PTZ preset on a chosen camera, then the tab's Save.
            var trigger = new RuleTriggerModel { SituationType = "test/door_forced" };
            trigger.ResourceRefs.Add(new ResourceRefModel(lobby.ID, ResourceRefModel.TYPE_DATASOURCE, lobby.ID));
            rule.Triggers.Add(trigger);
            rule.Responses.Add(new RuleResponseCustomScriptModel { CategoryType = CategoryType.PtzPresetPattern, ResponseType = RuleResponseType.GoToPreset, SourceTargetType = SourceTargetType.SelectedCamera, DataSourceID = lobby.ID });
            Assert.True(await service.EditRule(rule, rule.Name));

            var saved = await service.GetRuleAsync(rule.Id, true);
            var savedTrigger = Assert.Single(saved.Triggers);
            Assert.Equal(("test/door_forced", lobby.ID), (savedTrigger.SituationType, Assert.Single(savedTrigger.ResourceRefs).Id));
            var response = Assert.IsType<RuleResponseCustomScriptModel>(Assert.Single(saved.Responses));
            Assert.Equal((RuleResponseType.GoToPreset, lobby.ID), (response.ResponseType, response.DataSourceID));
        }

        // A PTZ preset response named first and then given a number goes to that numbered preset.
        [Fact]
        public void APresetResponseGivenANumberAfterANameKeepsTheNumber()
        {
            var response = new RuleResponseModel { ResponseType = RuleResponseModel.RuleResponseType.GoToPreset, PtzPresetName = "Gate" };
            response.PtzPresetNumber = 3;
            Assert.Equal(((int?)3, (string)null), (response.PtzPresetNumber, response.PtzPresetName));
        }

        // A response copied from none is a new response, not a custom script.
        [Fact]
        public void AResponseCopiedFromNoneIsANewResponse()
        {
            Assert.Equal(RuleResponseModel.RuleResponseType.NewResponse, new RuleResponseModel(null).ResponseType);
        }

        // A rule whose two script responses were written without the app's action headers (by another client): the
        // rules tab loads each as its own custom script, and saving the rule again keeps both scripts.
        [Fact]
        public async Task ARulesTwoPlainScriptsAreLoadedAndSavedEachWithItsOwnText()
        {
            var service = await LogIn("admin", "admin-pw");
            var rule = new DrareDorRuleModel { Name = "Scripts", Enabled = true };
            Assert.Equal(AddRuleResponseType.ADDED, await service.AddRule(rule));
            var serRule = await service.GetRuleByIdAsync(rule.Id);
            serRule.Responses.Add(new Dranetia.Serenity.Resources.SerRuleResponseCustomScript { Script = "log('gate');" });
            serRule.Responses.Add(new Dranetia.Serenity.Resources.SerRuleResponseCustomScript { Script = "log('door');" });
            Assert.True(await serRule.SaveAsync());

            var loaded = await service.GetRuleAsync(rule.Id);
            Assert.Equal(new[] { "log('gate');", "log('door');" }, loaded.Responses.Cast<RuleResponseCustomScriptModel>().Select(r => r.ScriptData));
            Assert.True(await service.EditRule(loaded, loaded.Name));
            var saved = (await service.GetRuleByIdAsync(rule.Id)).Responses.Cast<Dranetia.Serenity.Resources.SerRuleResponseCustomScript>().ToList();
            Assert.Equal(2, saved.Count);
            Assert.Contains("log('gate');", saved[0].Script);
            Assert.Contains("log('door');", saved[1].Script);
        }

        // The server certificate: the system tab's Load reads the certificate into the details it shows.
        [Fact]
        public void TheServerCertificateIsLoadedIntoItsDetails()
        {
            var certificate = SelfSignedCertificate("/CN=vx-core/O=Harbour/OU=Security");

            var details = new CertDetailsViewModel(certificate);
            Assert.True(details.LoadCertificate());
            Assert.Equal(("vx-core", "Harbour", "Security", "vx-core"), (details.IssuedTo.CommonName, details.IssuedTo.Organization,
                details.IssuedTo.OrganizationalUnit, details.Issuer.CommonName));
            Assert.Equal((certificate.Thumbprint, certificate.NotAfter), (details.Thumbprint, details.ExpiresOn));
        }

        // A subject that names two organizational units and an organization with a comma in it.
        [Fact]
        public void ACertificateWithARepeatedNamePartIsLoadedIntoItsDetails()
        {
            var certificate = SelfSignedCertificate("/CN=vx-core/O=Harbour, Ltd/OU=Security/OU=Ops");

            var details = new CertDetailsViewModel(certificate);
            Assert.True(details.LoadCertificate(), certificate.Subject);
            Assert.Equal(("vx-core", "Harbour, Ltd", "Ops"), (details.IssuedTo.CommonName, details.IssuedTo.Organization, details.IssuedTo.OrganizationalUnit));
        }

        // A self-signed certificate for the subject, made by openssl.
        private static X509Certificate2 SelfSignedCertificate(string subject)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var openssl = Process.Start(new ProcessStartInfo("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {file}.key -outform DER -out {file} " +
                $"-days 2 -subj \"{subject}\"") { UseShellExecute = false, RedirectStandardError = true });
            openssl.StandardError.ReadToEnd();
            openssl.WaitForExit();
            var certificate = new X509Certificate2(File.ReadAllBytes(file));
            File.Delete(file);
            File.Delete(file + ".key");
            return certificate;
        }

        // A time table: the table's cells, one read back from the schedule (Selected) and one clicked (a quarter),
        // written back as its ranges and added to the site, which keeps them merged.
        [Fact]
        public async Task ATimeTablesCellsAreSavedAsItsRanges()
        {
            var service = await LogIn("admin", "admin-pw");
            var cells = new List<TimeTableCellModel> { new TimeTableCellModel("Monday", 540, TimeTableUnit.Selected), new TimeTableCellModel("Monday", 555, TimeTableUnit.Quarter) };
            var table = new DrareDorTimeTableModel { Name = "Mornings", WeeklyTimeRanges = cells.ToTimeRangeList() };
            Assert.Equal(AddTimeTableResponseType.ADDED, await service.AddTimeTable(table));

            var range = Assert.Single((await service.GetTimeTableAsync(table.Id)).WeeklyTimeRanges);
            Assert.Equal((DayOfWeek.Monday, TimeSpan.FromHours(9), TimeSpan.FromMinutes(570)), (range.Day, range.From, range.To));
        }
    }
}
