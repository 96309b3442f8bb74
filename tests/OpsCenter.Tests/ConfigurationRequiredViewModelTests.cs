using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using NSubstitute;
using Unity;
using Xunit;

namespace OpsCenter.Tests
{
    // Job 6: a workstation without a system shows the configuration-required view; its Configure button asks for the
    // local administrator's log in and, once accepted, opens the workstation configuration.
    public class ConfigurationRequiredViewModelTests
    {
        static ConfigurationRequiredViewModelTests() => WpfSignatures.Resolve();

        [Fact]
        public void Configure_opens_the_workstation_configuration_only_after_the_admin_log_in()
        {
            var container = new UnityContainer();
            var windows = Substitute.For<IGlobalWindowManager>();
            var login = Substitute.For<ILoginManager>();
            container.RegisterInstance(windows);
            container.RegisterInstance(login);
            container.RegisterInstance(Substitute.For<IEditConfigurationViewModel>());
            container.RegisterInstance(Substitute.For<ISystemConnectionsViewModel>());
            new Bootstrapper(container).ConfigureServiceLocator();
            var view = new ConfigurationRequiredViewModel(login, windows);

            windows.ShowLocalAdminLoginDialog(Arg.Any<AdminLoginWindowViewModel>()).Returns(false);
            view.ShowConfigurationCommand.Execute(null);
            windows.DidNotReceiveWithAnyArgs().ShowConfigureWorkstationWindow(null);

            windows.ShowLocalAdminLoginDialog(Arg.Any<AdminLoginWindowViewModel>()).Returns(true);
            view.ShowConfigurationCommand.Execute(null);
            windows.Received(1).ShowConfigureWorkstationWindow(Arg.Any<ConfigureWorkstationWindowViewModel>());
        }
    }
}
