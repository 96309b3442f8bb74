using System;
using System.Collections.Generic;
using Communication.Services;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Windows.Registry;
using Microsoft.Win32;
using TestSupport;
using Xunit;

namespace Dranetia.Phoenix.Communication.Tests
{
    /// <summary>
    /// The maintenance service's operations, on the test's Mono registry (TightVNC's settings and the compatibility
    /// layers under HKLM) with a service manager that records what it is asked.
    /// </summary>
    public class MaintenanceServiceTests
    {
        private class RecordingServiceManager : IServiceManager
        {
            public readonly List<string> Calls = new List<string>();
            public bool Running;
            public bool RestartSucceeds = true;

            public bool CheckIsRunning(string serviceName, TimeSpan timeToStart)
            {
                Calls.Add("check " + serviceName);
                return Running;
            }

            public bool Restart(string serviceName, TimeSpan timeout, TimeSpan delayBetweenStopAndStart)
            {
                Calls.Add("restart " + serviceName);
                return RestartSucceeds;
            }
        }

        private const string VncServerKey = @"SOFTWARE\TightVNC\Server";

        private readonly RecordingServiceManager _services = new RecordingServiceManager();
        private readonly VncConfigurationManager _vnc;
        private readonly IMaintenanceService _service;

        public MaintenanceServiceTests()
        {
            MonoRegistry.RequireTestRegistry();
            Registry.LocalMachine.DeleteSubKeyTree(VncServerKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(CompatibilityRegistrySettingsManager.LAYERS_SUB_KEY, false);
            var registry = new RegistryUtils();
            _vnc = new VncConfigurationManager(registry, _services);
            _service = new MaintenanceService(_services, _vnc, new CompatibilityRegistrySettingsManager(registry, new Logger()));
        }

        [Fact]
        public void ANewVncPasswordIsStoredInVncsFormAndDecryptsToEightCharacters()
        {
            Assert.False(_service.IsVncPasswordSet());

            byte[] created = _service.CreateNewVncPassword();

            Assert.True(_service.IsVncPasswordSet());
            Assert.Equal(created, _service.GetVncPassword());
            Assert.Equal(created, Registry.LocalMachine.OpenSubKey(VncServerKey).GetValue("Password"));
            string plain = _vnc.DecryptPassword(created);
            Assert.Equal(8, plain.Length);
            Assert.Equal(created, _vnc.SetClientPassword(plain));

            // VNC's DES with its fixed key gives this block for "password", as VNC viewers read it.
            Assert.Equal("dbd83cfd727a1458", BitConverter.ToString(_vnc.SetClientPassword("password")).Replace("-", "").ToLowerInvariant());
        }

        [Fact]
        public void ExtraPortsAreWrittenAndTheServerRestartedOnlyWhenTheyDiffer()
        {
            Assert.True(_service.ReconcileVncExtraPortsConfiguration("5901:1"));
            Assert.Equal(new[] { "restart TightVNC Server" }, _services.Calls);
            Assert.Equal("5901:1", Registry.LocalMachine.OpenSubKey(VncServerKey).GetValue("ExtraPorts"));

            Assert.True(_service.ReconcileVncExtraPortsConfiguration("5901:1"));
            Assert.Single(_services.Calls);

            _services.RestartSucceeds = false;
            Assert.False(_service.ReconcileVncExtraPortsConfiguration("5902:2"));
        }

        [Fact]
        public void VncServiceCallsGoToTheTightVncService()
        {
            _services.Running = true;
            Assert.True(_service.CheckIsVncServiceRunning());
            Assert.True(_service.RestartVncService());
            Assert.Equal(new[] { "check TightVNC Server", "restart TightVNC Server" }, _services.Calls);
        }

        [Fact]
        public void UseMirrorDriverIsTheServersDwordSetting()
        {
            Assert.False(_service.UseMirrorDriver);
            _service.UseMirrorDriver = true;
            Assert.True(_service.UseMirrorDriver);
            Assert.Equal(1, Registry.LocalMachine.OpenSubKey(VncServerKey).GetValue("UseMirrorDriver"));
            _service.UseMirrorDriver = false;
            Assert.False(_service.UseMirrorDriver);
        }

        [Fact]
        public void CompatibilitySettingsAreSetListedAndDeletedByProgramPath()
        {
            const string decoder = @"C:\Program Files\Dranetia\OpsCenter\LocalDecoder\vx_decoder.exe";
            Assert.Empty(_service.GetCompatibilitySettings());

            Assert.True(_service.SetCompatibilitySetting(decoder, "~ HIGHDPIAWARE"));
            Assert.True(_service.SetCompatibilitySetting(@"C:\Other\app.exe", "~ RUNASADMIN"));
            Assert.Equal("~ HIGHDPIAWARE", _service.GetCompatibilitySettings()[decoder]);

            Assert.True(_service.DeleteCompatibilitySetting(decoder));
            Assert.Equal(new[] { @"C:\Other\app.exe" }, _service.GetCompatibilitySettings().Keys);
        }
    }
}
