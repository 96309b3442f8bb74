using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // Issue 57, item 1: a station set up for one system, then configured for several, logs in right away with the local
    // administrator's check, as it does after a restart, and sends the typed credentials to no system.
    public class LoginAfterConfigureTests
    {
        [Fact]
        public void A_log_in_right_after_configuring_several_systems_checks_the_local_administrator()
        {
            var workstation = new WorkstationDataRepository(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));
            workstation.Load();
            var login = new LoginManager(new Orchestrator(null, null, SystemClock.Instance), new SecurityManager(new SerRepository()),
                workstation, null, null, null);
            login.ConfigurationModel.AdminUsername = "admin";
            login.ConfigurationModel.AdminPassword = "admin-pw";
            login.ConfigurationModel.AddSite(new SystemConfigurationModel { ServerAddress = "hq.example" });
            var userLogin = Substitute.For<IUserLoginService>();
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

                userLogin.DidNotReceive().AttemptLogin(Arg.Any<SystemModel>(), Arg.Any<Func<bool, LoginCallbackParams, Task>>());
                userLogin.Received(1).LoginToServerSucceeded(Arg.Any<LocalSystem>(), Arg.Any<ISerUser>());
            }
            finally
            {
                Messenger.Default.Unregister(view);
                Messenger.Default.Unregister(login);
            }
        }
    }
}
