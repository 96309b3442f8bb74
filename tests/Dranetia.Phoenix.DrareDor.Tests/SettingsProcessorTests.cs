using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The settings of a site's device, as the site client hands them to SettingsProcessor: it picks the handlers by
    // the kind of host and routes each changed value to the handler its setting id names. The SDK's system and
    // device are substitutes that answer what each test sets.
    public class SettingsProcessorTests
    {
        private readonly ISerSystem _system = Substitute.For<ISerSystem>();
        private readonly ISerDevice _device = Substitute.For<ISerDevice>();
        private readonly DrareDorDeviceModel _model;

        public SettingsProcessorTests()
        {
            _device.DeviceType.Returns(DeviceType.Camera);
            _device.HasRebootPermission.Returns(true);
            _device.HasSoftwareUpdatePermission.Returns(true);
            _system.HasManageFilesPermission.Returns(true);
            _device.Id.Returns("cam-1");
            _system.GetDevicesAsync("cam-1").Returns(new List<ISerDevice> { _device });
            _model = new DrareDorDeviceModel("site-1", _device);
        }

        [Fact]
        public async Task AnOnlineCameraGetsItsDriverSettingsAndAnOfflineOneNone()
        {
            var processor = new SettingsProcessor(_system, new CancellationTokenSource());
            _device.State.Returns("Offline");
            Assert.Empty(await processor.GetConfig(_model));

            _device.State.Returns("online");
            var ids = (await processor.GetConfig(_model)).Select(s => s.Id).ToList();
            Assert.Contains("Maintenance|maintenanceGroup", ids);
            Assert.Contains("Software|firmwareGroup", ids);
        }

        [Fact]
        public async Task ACameraThatGoesOfflineWhileItsSettingsAreReadHasEveryAlarmSettingReadOnly()
        {
            var alarm = Substitute.For<ISerAlarmInput>();
            alarm.Id.Returns("alarm-1");
            var alarms = Substitute.For<ISerAlarmInputs>();
            alarms.Alarms.Returns(new List<ISerAlarmInput> { alarm });
            _device.GetSerAlarmInputsAsync().Returns(alarms);
            // Online when the processor looks the camera up, offline by the time its handlers are made.
            _device.State.Returns("Online", "Offline");

            var settings = await new SettingsProcessor(_system, new CancellationTokenSource()).GetConfig(_model);

            var group = (DeviceSettingGroupModel)settings.Single(s => s.Id == "alarm-1");
            Assert.Equal(5, group.ChildSettings.Count);
            Assert.All(group.ChildSettings, s => Assert.False(s.Schema.IsReadWrite, s.Id));
        }

        [Fact]
        public async Task EachValueGoesToTheHandlerItsIdNamesAndOnlyFailuresAreAnswered()
        {
            _device.State.Returns("Online");
            _device.UpdateSoftware("fw-9").Returns(false);
            var values = new[] { Value("Maintenance|reboot", true), Value("Software|fwUpdate", "fw-9"), Value("Nothing|x", 1) };

            var responses = await new SettingsProcessor(_system, new CancellationTokenSource()).SetConfig(values);

            await _device.Received(1).RebootAsync();
            await _device.Received(1).UpdateSoftware("fw-9");
            var failed = Assert.Single(responses);
            Assert.Equal("cam-1", failed.HostId);
            Assert.False(failed.IsSuccess);
            Assert.Equal("Failed to apply setting for Software", failed.Message);
        }

        // A backup run for a camera whose config can't be had by then (permission gone, or the fetch fails): the handler gets
        // no config and throws, so the camera is answered as failed, not taken for one whose settings were backed up.
        [Fact]
        public async Task ABackupOfACameraWhoseConfigCannotBeHadIsAnsweredAsFailed()
        {
            _device.State.Returns("Online");
            _device.HasConfigPermission.Returns(false);

            var responses = await new SettingsProcessor(_system, new CancellationTokenSource()).SetConfig(new[] { Value("Backup|backup", true) });

            var failed = Assert.Single(responses);
            Assert.Equal("cam-1", failed.HostId);
            Assert.False(failed.IsSuccess);
            Assert.Equal("Failed to apply setting for Backup", failed.Message);
        }

        private DeviceSettingValueModel Value(string settingId, object value) =>
            new DeviceSettingValueModel("cam-1", settingId, value, null) { ConfigItem = _model };
    }
}
