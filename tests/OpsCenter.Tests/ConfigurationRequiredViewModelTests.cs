using System.IO;
using System.Runtime.Serialization;
using Communication.Services;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces.Transport;
using NSubstitute;
using Unity;
using Xunit;

namespace OpsCenter.Tests
{
    // A workstation without a system shows the configuration-required view; its Configure button asks for the
    // local administrator's log in and, once accepted, opens the workstation configuration; a loaded configuration
    // file goes the same way and reaches the configuration's edit view model, which only then exists.
    public class ConfigurationRequiredViewModelTests
    {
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

        [Fact]
        public void A_loaded_file_reaches_the_workstation_configuration_opened_after_the_admin_log_in()
        {
            var container = new UnityContainer();
            var windows = Substitute.For<IGlobalWindowManager>();
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(new ConfigurationModel());
            container.RegisterInstance(windows);
            container.RegisterInstance(login);
            container.RegisterInstance(Substitute.For<ISerClientFactory>());
            container.RegisterInstance(Substitute.For<ISecurityManager>());
            container.RegisterInstance(Substitute.For<IServiceClientFactory<ISharedDisplayService>>());
            container.RegisterInstance(Substitute.For<ISchedulerFactory>());
            container.RegisterInstance(Substitute.For<IVersionInformationProvider>());
            container.RegisterInstance(Substitute.For<INtpHelper>());
            container.RegisterInstance(new MonitorConfigRepository(Substitute.For<IMonitorManager>(), Substitute.For<IFileIO>(), Substitute.For<IFileSerializer>()));
            container.RegisterInstance(Substitute.For<ISystemConnectionsViewModel>());
            container.RegisterType<IEditConfigurationViewModel, EditConfigurationViewModel>();
            new Bootstrapper(container).ConfigureServiceLocator();
            string file = Path.GetTempFileName();
            using (var stream = File.Create(file))
                new DataContractSerializer(typeof(LoadConfigurationModel)).WriteObject(stream, new LoadConfigurationModel { WorkstationName = "Lobby desk" });
            windows.ShowOpenFileDialog(null, null, null).ReturnsForAnyArgs(file);
            windows.ShowLocalAdminLoginDialog(Arg.Any<AdminLoginWindowViewModel>()).Returns(true);
            ConfigureWorkstationWindowViewModel shown = null;
            windows.ShowConfigureWorkstationWindow(Arg.Do<ConfigureWorkstationWindowViewModel>(vm => shown = vm));

            new ConfigurationRequiredViewModel(login, windows).LoadConfigureFileCommand.Execute(null);

            Assert.Equal("Lobby desk", shown.EditConfigurationViewModel.ConfigurationModel.WorkstationName);
            File.Delete(file);
        }
    }
}
