using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using CustomBundleUI.Core;
using CustomBundleUI.ViewModels;
using Prism.Events;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using NSubstitute;
using Xunit;

namespace CustomBundleUI.Tests
{
    // 002's setup pages over a Burn engine whose numeric variables are kept in memory.
    public class SetupPagesTests
    {
        private static BundleModel Model()
        {
            var numbers = new Dictionary<string, long>();
            var engine = Substitute.For<IBootstrapperEngine>();
            engine.GetVariableNumeric(Arg.Any<string>(), out Arg.Any<long>()).Returns(call =>
            {
                call[1] = numbers.TryGetValue(call.ArgAt<string>(0), out long value) ? value : 0;
                return 0;
            });
            engine.When(e => e.SetVariableNumeric(Arg.Any<string>(), Arg.Any<long>())).Do(call => numbers[call.ArgAt<string>(0)] = call.ArgAt<long>(1));
            var app = new CustomBootstrapperApplication();
            typeof(BootstrapperApplication).GetProperty("Engine", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(app, typeof(Engine).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0].Invoke(new object[] { engine }));
            return new BundleModel(null, app);
        }

        // The ports page's Auto resolve button picks free ports for RTSP (from 5544) and HTTPS (from 443), never the same.
        [Fact]
        public void Auto_resolve_picks_two_free_distinct_ports()
        {
            var page = new PortConfigurationPageViewModel(Substitute.For<IUIInteractionService>(), new ViewNavigator(new EventAggregator()),
                new ApplicationProcessControlViewModel(new ApplicationsManager(Substitute.For<ILogger>()), null), Model());
            Assert.Equal("5544", page.RtspPort);

            page.AutoResolvePortsCommand.Execute(null);

            int rtsp = int.Parse(page.RtspPort), https = int.Parse(page.HttpsPort);
            Assert.True(rtsp >= 5544 && https >= 443 && rtsp != https);
            Assert.True(NetworkUtils.IsTcpPortAvailable(rtsp) && NetworkUtils.IsTcpPortAvailable(https));
        }

        // The storage page holds Next while a location has an error: an exports path with invalid characters is one,
        // and the page tells its view so.
        [Fact]
        public void An_invalid_exports_path_is_an_error_that_the_page_reports()
        {
            var page = new StorageLocationsPageViewModel(Substitute.For<IUIInteractionService>(), new ViewNavigator(new EventAggregator()),
                new ApplicationProcessControlViewModel(new ApplicationsManager(Substitute.For<ILogger>()), null), Model());
            var told = new List<string>();
            page.PropertyChanged += (s, e) => told.Add(e.PropertyName);

            page.ExportsPath = @"C:\Exports|<>";

            Assert.True(page.AreStorageLocationErrorsPresent);
            Assert.Contains("AreStorageLocationErrorsPresent", told);
        }

        // Upgrading an OpsCenter older than 3.5 checks its configuration for multiple sites; where the registry holds no
        // OpsCenter key the check reads the default data folder instead of failing.
        [Fact]
        public void The_multiple_sites_check_of_an_old_OpsCenter_runs_without_its_registry_key()
        {
            var file = Path.GetTempFileName();
            try
            {
                var data = new InstallationData();
                data.Installed.Add(new InstalledProduct { Product = ProductType.OpsCenter, Version = "3.4.1" });
                using (var stream = File.Create(file))
                    new DataContractSerializer(typeof(InstallationData)).WriteObject(stream, data);
                var model = Model();
                typeof(BundleModel).GetProperty("InstallInfo").SetValue(model, new InstallationInfo(file));

                Assert.Null(Record.Exception(() => model.ShowMSAWarningView(true)));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
