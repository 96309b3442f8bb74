using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The shared display logs in with its own credentials; a refusal that carries no exception (an unlicensed
    // system) still leads to the failure dialog and a retry 30 seconds later, one retry however many refusals came
    // before it, and none once a user has logged in meanwhile.
    public class SharedDisplayLoginServiceTests
    {
        [Fact]
        public async Task A_refusal_without_an_exception_is_retried_after_thirty_seconds()
        {
            var scheduler = new HistoricalScheduler();
            var dispatcher = Substitute.For<IDispatcher>();
            var userLogin = RefusingLogin();
            var service = Service(userLogin, scheduler, new Messenger(), dispatcher);

            await service.AttemptLogin();
            dispatcher.Received(1).Dispatch(Arg.Any<Action>());
            await userLogin.Received(1).AttemptLogin(Arg.Is<SystemModel>(s => s.Username == "wall"), Arg.Any<Func<bool, LoginCallbackParams, Task>>());

            scheduler.AdvanceBy(TimeSpan.FromSeconds(30));
            await userLogin.Received(2).AttemptLogin(Arg.Any<SystemModel>(), Arg.Any<Func<bool, LoginCallbackParams, Task>>());
        }

        [Fact]
        public async Task Two_refusals_before_the_retry_lead_to_one_retry()
        {
            var scheduler = new HistoricalScheduler();
            var userLogin = RefusingLogin();
            var service = Service(userLogin, scheduler, new Messenger(), Substitute.For<IDispatcher>());

            await service.AttemptLogin();
            await service.AttemptLogin();
            scheduler.AdvanceBy(TimeSpan.FromSeconds(30));

            await userLogin.Received(3).AttemptLogin(Arg.Any<SystemModel>(), Arg.Any<Func<bool, LoginCallbackParams, Task>>());
        }

        [Fact]
        public async Task A_user_who_logs_in_before_the_retry_is_not_signed_over_by_the_shared_account()
        {
            var scheduler = new HistoricalScheduler();
            var userLogin = RefusingLogin();
            var messenger = new Messenger();
            var service = Service(userLogin, scheduler, messenger, Substitute.For<IDispatcher>());

            await service.AttemptLogin();
            messenger.Send(new UserLoginMessage(null, null));
            scheduler.AdvanceBy(TimeSpan.FromSeconds(30));

            await userLogin.Received(1).AttemptLogin(Arg.Any<SystemModel>(), Arg.Any<Func<bool, LoginCallbackParams, Task>>());
        }

        private static IUserLoginService RefusingLogin()
        {
            var userLogin = Substitute.For<IUserLoginService>();
            userLogin.AttemptLogin(Arg.Any<SystemModel>(), Arg.Any<Func<bool, LoginCallbackParams, Task>>())
                .Returns(call => call.Arg<Func<bool, LoginCallbackParams, Task>>()(false, new LoginCallbackParams(null, null, null, SystemConnectionState.Disconnected)));
            return userLogin;
        }

        private static SharedDisplayLoginService Service(IUserLoginService userLogin, IScheduler scheduler, IMessenger messenger, IDispatcher dispatcher)
        {
            var configuration = new ConfigurationModel { SharedModeUsername = "wall", SharedModePassword = "pw" };
            configuration.Sites.Add(new SystemConfigurationModel("Site", "site-a", 443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            var schedulers = Substitute.For<ISchedulerFactory>();
            schedulers.GetUIScheduler().Returns(scheduler);
            return new SharedDisplayLoginService(userLogin, login, null, null, dispatcher, schedulers, messenger);
        }
    }
}
