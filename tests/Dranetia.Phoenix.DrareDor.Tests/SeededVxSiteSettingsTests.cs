using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Draredor;
using NSubstitute;
using TestSupport;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004 on the run's seeded system: a VX device's settings editor (its settings, backup and restore), the server
    // certificate (install, load, export, revert) and a login refused for an expired password, changed in 004's dialog.
    [Collection("Stand-in sessions")]
    public class SeededVxSiteSettingsTests
    {
        // A self-signed certificate (CN=Harbour) with its key, as a PKCS#12 file under the password "pw".
        private const string Pfx = "MIIF+QIBAzCCBb8GCSqGSIb3DQEHAaCCBbAEggWsMIIFqDCCAqcGCSqGSIb3DQEHBqCCApgwggKUAgEAMIICjQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQIycET+4L/Bc8CAggAgIICYE94vnJ9TqkIWxYjtBNPXcSF18YIQUS9UqtV1XNWKIR0BA9SfdeNu6yKIoJsfDedEm5PX8qgxf+KEzTsZwTWlPGk1z+g/WdnpHw1qp4YNtJZEE8QRkODneIM/1s0OdbSYKJ4dXHT6Nr8mN6uGuxBmloe+5KYd2jPG9k00tgxtd6gLBaqbSp99xAW+viBYUH9fb6cxfCChroMUsHCZCNbEJJGl64G+dZSLnOJykIbxSzVGvWBR9r9tZhkkRp/9BxzKH+dU/xp0V7fnU9NbhBy6OnjPMMf1Zrosk0ZPH7svZiDDJRq0edtoFnVid6H0ZP2RLDaifsvqaZvGNHJqIltcqsGdJ9nLqLNFC8MUQX3t1SyP2pl52x0rgIXF9HGBSw9LYffr3c5LEf3eVdgG3EmntxRjNIltYoS/9RYWW++wSzTWztoZuj5T9khkrjN4ODWQdkdcIErHDwZhsIPhHRJYnB3P42UlI4ABJ2qqE7rE1BlhaIVQeQwAewBaa+DoPg436ZItyybZ3BmSzT76EkxnC0f6N9BTPWRYh4holjflVNoebAWuoOLzRyrPLi3D7IDNICnIuIRyVqGem/mmKuSnW52iMVxwz+Nva9LwM0MpzdY00oReBNKYc0Vv4/+GjOcxJhM6hvBud4oAiPAWYKfFliWsWZLfmkJcZnbV2yd60NUt4LOHv8R3gRfDIIijndMROc4hrx1ZFy8y3h9ta1WqRufPHcdTfgTIfUeXpE4wEZXYQZ/Jtygt6r7bPu2xNj7YQv1QuixsrNgz/ozy643VYndnFrYefoeUDQomfstIqXcMIIC+QYJKoZIhvcNAQcBoIIC6gSCAuYwggLiMIIC3gYLKoZIhvcNAQwKAQKgggKmMIICojAcBgoqhkiG9w0BDAEDMA4ECKhdC/rF+k4jAgIIAASCAoDQG9NkUIjUx1xcskexFN1+mKvpzdhboXlokTDsUE8Cb1UUMnQxckBH3hwfMN+Lqmd7ZqSV/rnwUREaiqB+U4GRPm4LCLuBhfXywDkXf22BOkoYpjky8G4KJ+ZBXqKbCQBARoYnb6HbA3eeEVtJYiJyXm4PG6EVT5isAG/q6syQUWdxxLbVAH1lPCXwO7c70SISQ8K4IPlpCmIbLq0xe76pNp9bI5lIyaFdUEarhsXU8I1gIV2N5iZqNq0RQqdC8hq67hey9TSXwzG1G+Q5B+yu7iLl/HAoaA8gKhIu6/yXXjs8ZZ0FG16c5O6IjgHBpX6jMdYSRY2746qG+HAEN/NaiEhTQ5JyEKkj8OusQMM00xT0cQB0o+LAwzZVV7u+av8eIrCy6TgnEnHQVzwCNuJ6a4HSxsxHHChYTkHg8gTs1K6I0fSvK9Gs0r5tw1O/LIe596WjQYQiyEp/KMEugHHdobBNrYcFDyOU5ot1zph4FVpW0FlPjvrU0BWmOpaDwc0rNzjXhqVxYxFytZtS5EcQijnIUi3xQKgW3dnpNAfyfxFC4ypqh0FxTkQnL26OcbH36Th/26Z0+IA7QOV1fsLnppH7zkGWF1IjPAabNNTpU/gamupIt2jA/W02TuKpn/8ES+27pgptXyPIcrwBwrgghWv90QhKA5Jszp3pcMr+tTRwd98ra/7qU6BR6CAjpjYmjktWD3xvzXq/Tjrt+mVx7BW1NIFISBLmXpW6gRYogg/1a3O8IT5URExTlNu2emNjBHUKBTaYk41zSYa1YXdUjmzaT2dsVFjch2JOFwdb67NR3detL1EdbFnxMwsLAjpl1waUnVEMN6IrICg/LWH8MSUwIwYJKoZIhvcNAQkVMRYEFKG6BFlezhbqD+KJwOKpJYCWdoRYMDEwITAJBgUrDgMCGgUABBRsEGJjy87ibVSdi7OW1Ldp6zhI1wQI1W5emGmDWiQCAggA";

        private static async Task<(CustomSerenityClientService Service, DrareDorSiteModel Site)> SignIn(string user, string password)
        {
            Assert.NotEqual(0, RunSeed.Port);
            var security = new SecurityManager(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            // The site as 004 builds it from the toolbox's list (which holds no SSL flag).
            var site = new DrareDorSiteModel(new Site { Host = "127.0.0.1", Port = 443, Username = user, Password = password });
            sites.SelectedSite.Returns(site);
            Assert.Equal(SiteStatus.Ready, (await service.Authenticate(site)).Status);
            return (service, site);
        }

        [Fact]
        public async Task A_seeded_device_has_its_settings_and_a_restore_brings_back_what_its_backup_held()
        {
            var (service, site) = await SignIn("admin", "admin-pw");
            var gate = (await service.GetAllDevices(site.SystemId, null, CancellationToken.None, null)).Single(d => d.Name == "Gate encoder");
            var ids = (await service.GetConfigAsync(gate)).Select(s => s.Id).ToList();
            Assert.Contains("Maintenance|maintenanceGroup", ids);
            Assert.Contains("Backup|backupAndRestoreGroup", ids);

            var system = new SerenityConnectionStore().GetConnectedSystems().Single(s => s.ID == site.SystemId);
            var config = await (await system.GetDevicesAsync(gate.SiteDeviceId)).Single().GetConfigAsync();
            var server = await config.GetConfigServerAsync();
            server.HttpPort = 8080;
            await server.SaveAsync();
            var processor = new SettingsProcessor(system, new CancellationTokenSource());
            var backup = Assert.Single(await processor.SetConfig(new[] { Value(gate, "Backup|backup", true) }));
            Assert.True(backup.IsSuccess);

            server.HttpPort = 9090;
            await server.SaveAsync();
            Assert.Empty(await processor.SetConfig(new[] { Value(gate, "Backup|restore", backup.ResponseData) }));
            Assert.Equal(8080, (await config.GetConfigServerAsync()).HttpPort);
            var refused = Assert.Single(await processor.SetConfig(new[] { Value(gate, "Backup|restore", new MemoryStream(new byte[] { 1, 2 })) }));
            Assert.False(refused.IsSuccess);
        }

        [Fact]
        public async Task An_installed_certificate_is_loaded_at_the_next_login_exported_under_a_new_password_and_reverted()
        {
            var (service, site) = await SignIn("admin", "admin-pw");
            var security = new SecurityManager(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(site);
            // 004's login service takes the certificate that a login's TLS handshake shows.
            new UserLoginService(null, Substitute.For<IGrpcClientService>(), null, null, null, sites, null, security, null);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pfx");
            File.WriteAllBytes(file, Convert.FromBase64String(Pfx));
            try
            {
                Assert.False(await service.InstallCertificate(file, "wrong"));
                Assert.Null(await service.GetCertificate("new"));
                Assert.True(await service.InstallCertificate(file, "pw"));
                Assert.Equal(SiteStatus.Ready, (await service.Authenticate(site)).Status);
                var details = new CertDetailsViewModel(security.ServerCertificate);
                Assert.True(details.LoadCertificate());
                Assert.Equal(new X509Certificate2(Convert.FromBase64String(Pfx), "pw").Thumbprint, details.Thumbprint);
                var exported = new X509Certificate2(await service.GetCertificate("new"), "new");
                Assert.Equal("CN=Harbour", exported.Subject);
                Assert.True(exported.HasPrivateKey);

                Assert.True(await service.ResetCertificate());
                Assert.Null(await service.GetCertificate("new"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task An_expired_password_is_refused_changed_in_the_dialog_and_the_new_one_signs_in()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var security = new SecurityManager(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            var service = new CustomSerenityClientService(new SerClientFactory(null, new SerenitySerializer()), null, sites, null, security, null, null,
                new UserSession(sites, security, null), null, null);
            var site = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "relief", Password = "relief-pw" };
            sites.SelectedSite.Returns(site);

            var refused = await service.Authenticate(site);
            Assert.NotEqual(SiteStatus.Ready, refused.Status);
            Assert.True(refused.SerException.SerenityError.CanChangePassword);

            // The dialog LoginInitializer opens for it (its window manager shows only WPF windows), with what the user typed.
            var dialog = new DrareDorChangePasswordWindowViewModel(Substitute.For<ISchedulerFactory>(), refused.SerException.SerenityError,
                site.Username, "Harbour", null)
            {
                CurrentPasswordBox = Box("relief-pw"), NewPasswordBox = Box("relief-new"), ConfirmPasswordBox = Box("relief-new"),
            };
            await dialog.ChangePasswordCommand.ExecuteAsync(null);
            Assert.True(dialog.ShowSuccessMessage);

            site.Password = dialog.NewPassword;
            Assert.Equal(SiteStatus.Ready, (await service.Authenticate(site)).Status);
        }

        private static IHaveMaskedText Box(string text)
        {
            var box = Substitute.For<IHaveMaskedText>();
            box.MaskedText.Returns(text);
            return box;
        }

        // A connection token the cloud issued (the seed's cloudTokens) connects the site to its organization,
        // which the VxElevate tab shows; a token it didn't issue is refused.
        [Fact]
        public async Task A_cloud_connection_token_connects_the_site_to_the_organization_that_issued_it()
        {
            var (service, _) = await SignIn("admin", "admin-pw");
            var token = SerenityStore.ForHost("127.0.0.1").CloudTokens.Single();
            Assert.False(await service.VxConnectionConfigConnectAsync(new string('x', token.Key.Length)));
            Assert.True(await service.VxConnectionConfigConnectAsync(token.Key));
            var config = await service.GetVxConnectionConfigAsync();
            Assert.Equal((ConnectionStatus.Connected, token.Value), (config.Status, config.ConnectedOrganizationName));
        }

        // The VxElevate tab's toggle on a link the site holds disabled sends an enable, so the link is enabled again.
        [Fact]
        public async Task The_VxElevate_toggle_enables_a_disabled_link_again()
        {
            var (service, _) = await SignIn("admin", "admin-pw");
            await service.VxConnectionConfigDisableAsync();
            var tab = new Tabs.VxElevate.VxElevateTabViewModel(Substitute.For<Services.WindowManager.IGlobalWindowManager>(), Substitute.For<ISiteListManager>(),
                service, Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>(), Substitute.For<IDispatcher>(), Substitute.For<ISerenityEventService>());
            try
            {
                tab.Config = await service.GetVxConnectionConfigAsync();
                Assert.Equal(ConnectionStatus.Disabled, tab.Config.Status);
                await tab.ToggleEnabled.ExecuteAsync(null);
                Assert.NotEqual(ConnectionStatus.Disabled, (await service.GetVxConnectionConfigAsync()).Status);
            }
            finally
            {
                tab.Cleanup();
            }
        }

        // What 004's pages read to offer editing a monitor wall, an analytic session, a door, a camera's PTZ setting and a
        // recording schedule's trigger: the admin's session may, the operator's (Live, Playback, Events) may not.
        [Fact]
        public async Task The_seeded_operator_may_not_edit_the_walls_analytic_sessions_doors_ptz_settings_and_schedules_the_admin_may()
        {
            var (admin, _) = await SignIn("admin", "admin-pw");
            var system = admin.GetSerSystem(new CancellationTokenSource());
            var dock = (await system.GetAllDataSourcesAsync()).Single(d => d.Name == "Dock");
            ((StoreDataSource)dock).PtzProtocol = PtzControlProtocol.Disabled;
            var wall = new Common.Model.MonitorWallModel { Name = "Rights" };
            var session = new Common.Analytics.AnalyticSessionModel { DeviceId = dock.DeviceId, DataSourceId = dock.ID };
            Assert.Equal(AddMonitorWallResponseType.ADDED, await admin.AddMonitorWall(wall));
            Assert.Equal(AddAnalyticSessionResponseType.ADDED, await admin.AddAnalyticSession(session));
            var scheduleId = (await (await system.GetSchedulesAsync()).CreateNewSchedule("Rights", true)).Id;

            async Task<bool[]> Rights(CustomSerenityClientService service)
            {
                var serSystem = service.GetSerSystem(new CancellationTokenSource());
                var doors = (await serSystem.GetDevicesAsync()).Single(d => d.Name == "Gate door controller");
                return new[]
                {
                    (await service.GetMonitorWallByIdAsync(wall.Id)).CanEdit,
                    (await service.GetAnalyticSessionByIdAsync(session.Id)).CanEdit,
                    (await doors.GetAccessPointsAsync()).Single().CanEdit,
                    (await (await serSystem.GetDataSourceAsync(dock.ID)).GetConfigPtzAsync()).CanEdit,
                    (await serSystem.GetSchedulesAsync()).Schedules.Single(s => s.Id == scheduleId).ScheduleTriggers.Single().CanDelete,
                };
            }

            var adminRights = await Rights(admin);
            var operatorRights = await Rights((await SignIn("operator", "operator-pw")).Service);
            Assert.Equal(new[] { true, true, true, true, true, false, false, false, false, false }, adminRights.Concat(operatorRights));
        }

        private static DeviceSettingValueModel Value(ICanConfig device, string settingId, object value) =>
            new DeviceSettingValueModel(device.ID, settingId, value, null) { ConfigItem = device };
    }
}
