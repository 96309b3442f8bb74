using System;
using System.Collections.Generic;
using System.IO;
using Communication.Services;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A station set up for one system, then configured for several, logs in right away with the local
    // administrator's check, as it does after a restart, and sends the typed credentials to no system.
    public class LoginAfterConfigureTests
    {
        [Fact]
        public void A_log_in_right_after_configuring_several_systems_checks_the_local_administrator()
        {
            var workstation = new WorkstationDataRepository(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));
            workstation.Load();
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var login = new LoginManager(new Orchestrator(null, null, SystemClock.Instance), security, workstation, null, null, null);
            login.ConfigurationModel.AdminUsername = "admin";
            login.ConfigurationModel.AdminPassword = "admin-pw";
            login.ConfigurationModel.AddSite(new SystemConfigurationModel { ServerAddress = "hq.example" });
            // The services that the login's path doesn't reach (decoders, dialogs, time) are left out, as in SeededLoginTests.
            var userLogin = new UserLoginService(repository, login, security,
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<IMessenger>(), null, null, null, null);
            var view = new LoginCredentialsViewModel(login, Substitute.For<IGlobalWindowManager>(), Substitute.For<IVersionInformationProvider>(),
                workstation, new WindowsPerformanceSettingsManager(new List<IPerformanceOption>()), Substitute.For<ITucsonConfig>(),
                Substitute.For<IWindowsVersion>(), userLogin, new SchedulerFactory(), Substitute.For<IVersionIdentifier>(),
                Substitute.For<IDecoderFactory>()) { Username = "admin" };
            var configured = new ConfigurationModel { UseMultipleSites = true };
            configured.AddSite(new SystemConfigurationModel { ServerAddress = "hq.example" });
            configured.AddSite(new SystemConfigurationModel { ServerAddress = "depot.example" });
            try
            {
                // As LoginManager.SaveConfiguration tells everyone, without writing Configuration.xml.
                Messenger.Default.Send(new ConfigurationSavedMessage(configured));
                view.LoginCommand.Execute(new SimpleMaskedText("admin-pw"));

                Assert.IsType<LocalSystem>(security.SerSystem);
            }
            finally
            {
                Messenger.Default.Unregister(view);
                Messenger.Default.Unregister(login);
                Messenger.Default.Unregister(userLogin);
            }
        }
    }
}
