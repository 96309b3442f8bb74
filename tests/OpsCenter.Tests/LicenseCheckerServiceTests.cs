using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Services.LicenseChecker;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // Once the operator signs in to the seeded system and its site connects (UserLoginService's messages on the
    // program's messenger), the licence checker reads the system's SUP and warns while it ends within 30 days.
    public class LicenseCheckerServiceTests
    {
        [Fact]
        public async Task A_SUP_ending_within_the_window_warns_when_the_site_connects_and_one_far_off_does_not()
        {
            _ = RunSeed.Port;
            // A port of its own: the stand-in keeps every site signed in to, and 029 matches a login to the first site
            // of its address and port (SeededLoginTests signs in on 443).
            var configuration = new ConfigurationModel();
            configuration.Sites.Add(new SystemConfigurationModel("Site", "127.0.0.1", 8443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Dispatch(Arg.Any<Action>())).Do(c => c.Arg<Action>()());
            var ui = Substitute.For<ICustomUiComponent>();
            var checker = new LicenseCheckerService(security, Messenger.Default, ui, login, dispatcher, Substitute.For<IWorkspaceManager>());
            var service = new UserLoginService(repository, login, security,
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Messenger.Default, null, null, null, null);
            var site = new SystemModel { Address = "127.0.0.1", Port = 8443, UseSsl = true, Username = "operator", Password = "operator-pw" };
            var license = StoreLicense.Of(SerenityStore.ForHost("127.0.0.1"));
            license.System_Type = SystemType.Virtual;
            license.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(10) };
            try
            {
                LoginCallbackParams signedIn = null;
                await service.AttemptLogin(site, (ok, p) =>
                {
                    signedIn = ok ? p : null;
                    return Task.CompletedTask;
                });
                await service.LoginToServerSucceeded(signedIn.SerenitySystem, signedIn.SerenityUser);
                await Until(() => ui.ReceivedCalls().Any());
                ui.Received(1).ShowExpirationWarningDialog(Arg.Is<IList<LicenseExpirationModel>>(l => l.Single().Expiration == license.LicenseSup.Expiration),
                    false, ExpirationWarningDialogType.Sup);

                ui.ClearReceivedCalls();
                license.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(90) };
                await service.ConnectToSystemSucceeded(site);
                await Task.Delay(3000);
                Assert.Empty(ui.ReceivedCalls());
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
                license.LicenseSup = null;
                await service.AttemptLogout(site);
                Messenger.Default.Send<UserLogoffMessage, LicenseCheckerService>(new UserLogoffMessage());
                Messenger.Default.Unregister(checker);
                Messenger.Default.Unregister(service);
            }
        }

        private static async Task Until(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
            {
                await Task.Delay(100);
            }
        }
    }
}
