using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Communication.Services;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Prime.Salvo;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // A saved tab launched to a workstation goes to the seeded system as a client push; the workstation's
    // client_push_ack, as EventManager hands it on, reaches the launcher's status handler with the reply's status.
    public class SavedViewManagerTests
    {
        [Fact]
        public async Task A_launched_tab_reports_the_destinations_accepted_reply()
        {
            _ = RunSeed.Port;
            // A port of its own: the stand-in keeps every site signed in to, and 029 matches a login to the first site
            // of its address and port (SeededLoginTests signs in on 443).
            var configuration = new ConfigurationModel();
            configuration.Sites.Add(new SystemConfigurationModel("Site", "127.0.0.1", 8443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            login.GetWorkstationId().Returns("ws-1");
            var repository = new SerRepository();
            var security = new SecurityManager(repository);
            var service = new UserLoginService(repository, login, security,
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), Substitute.For<IMessenger>(), null, null, null, null);
            var site = new SystemModel { Address = "127.0.0.1", Port = 8443, UseSsl = true, Username = "operator", Password = "operator-pw" };
            var license = StoreLicense.Of(SerenityStore.ForHost("127.0.0.1"));
            license.System_Type = SystemType.Virtual;
            LoginCallbackParams signedIn = null;
            try
            {
                await service.AttemptLogin(site, (ok, p) =>
                {
                    signedIn = p;
                    return Task.CompletedTask;
                });
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
            }

            var system = signedIn.SerenitySystem;
            await service.LoginToServerSucceeded(system, signedIn.SerenityUser);
            var waiter = new LaunchReplyWaiter();
            var manager = new SavedViewManager(security, Substitute.For<IWorkspaceManager>(), Substitute.For<IGlobalWindowManager>(), login,
                Substitute.For<ISendToHelper>(), waiter, new ClientPushEventPublisher(security, login, waiter), Substitute.For<IDispatcher>(),
                Substitute.For<IMonitorManager>(), Substitute.For<ISchedulerFactory>());
            var destination = new SerDestination { SystemId = system.ID, DestinationType = DestinationTypeEnum.Workstation, DestinationUuid = "ws-2" };
            var status = Substitute.For<IHandlesLaunchReplyStatus>();
            var sent = DateTime.Now;

            var requests = await manager.LaunchViews(new ISerTab[] { new SerTab { Name = "Lobby" } }, new List<ISerWorkspace>(),
                new ISerDestination[] { destination }, false, status);

            var requestId = requests[system.ID];
            Assert.True((await system.GetRetroactiveClientPushWebSocketEvents(10, sent)).Single().TryGetRequestId(out var pushed));
            Assert.Equal(requestId, pushed);
            var ack = new SerNewClientPushAckEvent(new SerLaunchReply { RequestId = requestId.ToString(), Destination = destination, Status = LaunchReplyStatus.Accepted },
                "ws-2", "operator", requestId, DateTime.Now, SerLaunchViews.ClientId);
            // The ack as 029's event manager hands it on: an event with the ack's own properties and its request id.
            var evnt = Substitute.For<ISerEvent>();
            evnt.Situation_Type.Returns(ack.SituationType);
            evnt.Properties.Returns(ack.Properties.ToDictionary(p => p.Key, p => p.Value));
            evnt.TryGetRequestId(out Arg.Any<Guid>()).Returns(c =>
            {
                c[0] = requestId;
                return true;
            });

            Assert.True(manager.HandleClientPushAckEvent(evnt));
            status.Received(1).HandleReplyStatus(requestId, LaunchReplyStatus.Accepted, "ws-2", null);
            status.DidNotReceive().HandleReplyStatus(Arg.Any<Guid>(), LaunchReplyStatus.Failed, Arg.Any<string>(), Arg.Any<string>());
            await service.AttemptLogout(site);
        }
    }
}
