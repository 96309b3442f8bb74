using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Cell.Ptz.Serenity;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NodaTime;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A cell's PTZ controller of a Serenity camera, built as the cell's PTZ helper builds it: a preset saved where the
    // camera points, the camera turned away, and the controller's Go to preset turns it back.
    public class SerenityPtzControllerTests
    {
        [Fact]
        public async Task Going_to_a_saved_preset_turns_the_camera_back()
        {
            string host = "ptz-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var camera = (StoreDataSource)store.AddDataSource("Dome", 1);
            camera.IsPTZ = true;
            await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var controller = ControllerOf(camera);
            var head = await camera.GetPtzControllerFromCache();
            Assert.True(await controller.Initialize(head));

            Assert.True(await controller.PresetsAndPatterns.AddPreset(1));
            await head.PTZ(xOffset: 3000, yOffset: -500);
            Assert.Equal(3000, head.x);

            await controller.GoToPreset(1);
            Assert.Equal(0, head.x);
            Assert.Equal(0, head.y);
        }

        // Another operator locked the camera and logged off; the lock is still held, and the cell of the operator now
        // signed in does not show it as this operator's lock (the cell's lock button would send an unlock).
        [Fact]
        public async Task A_camera_another_operator_locked_is_not_shown_locked_to_this_operator()
        {
            string host = "ptz-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            store.AddUser("other", "pw");
            var camera = (StoreDataSource)store.AddDataSource("Dome", 1);
            camera.IsPTZ = true;
            var clients = new SerClientFactory(null, new SerenitySerializer());
            await (await clients.CreateClientAsync(host, "other", "pw", 443, true, "client")).GetSystemAsync();
            var head = await camera.GetPtzControllerFromCache();
            await head.SetPtzLock(new SerPtzLockState(900, true));
            new SerenityConnectionStore().RemoveConnection(store.Id);
            await (await clients.CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var controller = ControllerOf(camera);
            Assert.True(head.Locked);

            Assert.True(await controller.Initialize(head));
            Assert.False(controller.Lock.IsLocked);
        }

        // The controller and its components over one adapter provider, as the cell's PTZ helper builds them.
        private static SerenityPtzController ControllerOf(StoreDataSource camera)
        {
            var security = Substitute.For<ISecurityManager>();
            var schedulers = Substitute.For<ISchedulerFactory>();
            var cell = Guid.NewGuid();
            var provider = new SerenityPtzAdapterProvider(camera, security);
            var controller = new SerenityPtzController(cell, security, schedulers, provider, new PanTiltComponent(provider, cell),
                new FocusComponent(provider, cell), new IrisComponent(provider, cell),
                new LockComponent(provider, cell, Substitute.For<IScheduler>(), Substitute.For<IClock>()),
                new SerenityJoystickComponent(provider, cell), new SerenityZoomComponent(provider, cell, schedulers),
                new CenterComponent(provider, cell), new PresetsAndPatternsComponent(provider));
            return controller;
        }
    }
}
