using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Draredor;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Modules;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using NSubstitute;
using Unity;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004's container as App.RunApplication builds it (its three modules, the real AppEnvironment), in the
    // folder that holds the toolbox client's ca.crt. Only the WPF services (window manager, modal dialogs, media
    // player) are substitutes. Mono's PropertyChangedEventManager.AddListener is not implemented, so the view models
    // that observe properties (the main window's and the devices tab's) can't be constructed here: the test resolves
    // everything the main window's view model is built from and reads the state its devices tab reads first.
    public partial class GrpcClientServiceTests
    {
        private readonly IGlobalWindowManager _startWindows = Substitute.For<IGlobalWindowManager>();

        private void InStartUpContainer(Action<UnityContainer> test)
        {
            // The application object whose dispatcher the Phoenix module registers.
            var application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            application.GetField("current").SetValue(null, Activator.CreateInstance(application));
            try
            {
                var container = new UnityContainer();
                new Bootstrapper(container)
                    .RegisterModule<CommonServicesModule>()
                    .RegisterModule<Primary>()
                    .RegisterModule<Modules.Phoenix>()
                    .ConfigureServiceLocator();
                container.RegisterInstance(_startWindows);
                container.RegisterInstance(Substitute.For<IModalDialogService>());
                container.RegisterInstance(Substitute.For<IMediaPlayer>());
                test(container);
            }
            finally
            {
                application.GetField("current").SetValue(null, null);
            }
        }

        [Fact]
        public void TheStartUpContainerResolvesTheMainWindowsPartsAndHandsTheDevicesTabItsFilters()
        {
            InStartUpContainer(container =>
            {
                var parts = typeof(DrareDorWindowViewModel).GetConstructors().Single().GetParameters().Select(p => container.Resolve(p.ParameterType));
                Assert.DoesNotContain(null, parts.ToList());
                Assert.IsType<AppEnvironment>(container.Resolve<IAppEnvironment>());
                // What the devices tab's filter (FilterDeviceViewModel) and the licensing tab read at once.
                var environment = container.Resolve<IAppEnvironment>();
                Assert.NotNull(environment.BitwiseDeviceFilters);
                Assert.NotNull(environment.DisabledExpirationWarnings);
            });
        }

        [Fact]
        public void TheDeviceFiltersStatusListShowsEachStateOnce()
        {
            // The list reads no state of the view model, whose observers Mono can't make.
            var filter = (FilterDeviceViewModel)FormatterServices.GetUninitializedObject(typeof(FilterDeviceViewModel));
            var states = filter.AvailableStatus.Cast<KeyValuePair<Enum, string>>().Select(s => s.Key).ToList();
            Assert.Equal(states.Distinct(), states);
            Assert.Contains(DeviceState.Online, states);
        }

        [Fact]
        public void ClearAllFilterPutsTheDataSourceFilterBackToEverySource()
        {
            InStartUpContainer(container =>
            {
                // As the recording tab and the report source window make their data-source filter.
                var filter = new FilterDataSourceViewModel(container.Resolve<ISerenityClientService>(), container.Resolve<IGlobalWindowManager>(), container.Resolve<ISiteListManager>());
                filter.FilterOrHintText = "Yard";
                filter.SelectedDataSourceType = Dranetia.Serenity.Interfaces.DataSourceType.Audio;
                Assert.True(filter.IsFilterEnabled);

                filter.ClearAllFilterCommand.Execute(null);
                Assert.Equal((string.Empty, Dranetia.Serenity.Interfaces.DataSourceType.All), (filter.FilterText, filter.SelectedDataSourceType));
                Assert.False(filter.IsFilterEnabled);
            });
        }

        [Fact]
        public void AVxDevicesCommandButtonRunsOnTheSitesHandlersWhileSignedInToIt()
        {
            Assert.NotEqual(0, TestSupport.RunSeed.Port);
            InStartUpContainer(container =>
            {
                var toolbox = Substitute.For<IGrpcClientService>();
                container.RegisterInstance(toolbox);
                var site = container.Resolve<ISerenityClientService>();
                var harbour = new DrareDorSiteModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "admin", Password = "admin-pw" };
                // As the main window selects the site, then signs in to it.
                container.Resolve<ISiteListManager>().SetSelection(harbour, false);
                Assert.Equal(SiteStatus.Ready, site.Authenticate(harbour).Result.Status);
                try
                {
                    var camera = site.GetAllDevices(harbour.SystemId, null, CancellationToken.None, null).Result.Single(d => d.Name == "Yard camera");
                    // The maintenance group's reboot, as the site's handler (MaintenanceSettingsHandler) offers it.
                    var reboot = GrpcClientService.ToDeviceSettingModel(camera.ID, new ConfigSetting
                    {
                        Id = "Maintenance|reboot", HostId = camera.ID, Name = "Reboot",
                        Schema = new ConfigSchema { Type = ConfigSchema.Types.Type.Command, AccessType = ConfigSchema.Types.AccessType.ReadWrite },
                    });
                    reboot.Values[camera.ID].ConfigItem = camera;

                    var before = DateTime.UtcNow;
                    container.Resolve<ITabViewModelFactory>().NewCommandTypeViewModel(reboot, 1).DeviceCommand.ExecuteAsync().Wait();

                    toolbox.DidNotReceiveWithAnyArgs().SetConfig((IList<DeviceSettingValueModel>)null);
                    _startWindows.DidNotReceiveWithAnyArgs().ShowErrorDialog(null, null);
                    // The site's camera restarted: it went offline and came back, as the site's events tell.
                    var events = container.Resolve<ISecurityManager>().SerSystem.GetRetroactiveWebSocketEvents(10, before).Result;
                    Assert.Equal(new[] { "system/device_online", "system/device_offline" },
                        events.Where(e => e.Source_Device_ID == camera.ID).Select(e => e.Situation_Type));
                }
                finally
                {
                    site.Logout().Wait();
                }
            });
        }
    }
}
