using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The operations app's open-device request arrives on a pipe thread; OCCManager hands it to the UI thread,
    // where the devices tab's handler (registered as ManageDevicesViewModel registers it) reads the pending request.
    public class OccOpenDeviceTests
    {
        [Fact]
        public async Task ARequestFromThePipeThreadReachesTheDevicesTabStillSetAndIsThenCleared()
        {
            var login = Substitute.For<IUserLoginService>();
            // The UI thread's Invoke: the action runs on another thread and the caller waits for it.
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Invoke(Arg.Any<Action>())).Do(call =>
            {
                var ui = new Thread(() => call.Arg<Action>()());
                ui.Start();
                ui.Join();
            });
            var occ = new OCCManager(new Lazy<IUserLoginService>(() => login), dispatcher);
            var seen = new List<string>();
            occ.RegisterForMessages<SelectDeviceMessage>(this, msg => seen.Add(occ.OpenDeviceRequest?.DeviceID));

            // Nobody signed in yet: the request waits for the devices tab, which reads it when it opens.
            await Task.Run(() => occ.TestMessageReceived(new SelectDeviceMessage { DeviceID = "cam-1" }));
            Assert.Empty(seen);
            Assert.Equal("cam-1", occ.OpenDeviceRequest.DeviceID);

            login.IsUserLoggedIn.Returns(true);
            await Task.Run(() => occ.TestMessageReceived(new SelectDeviceMessage { DeviceID = "cam-2", IPAddress = "10.0.0.5" }));
            Assert.Equal(new[] { "cam-2" }, seen);
            Assert.Null(occ.OpenDeviceRequest);
        }
    }
}
