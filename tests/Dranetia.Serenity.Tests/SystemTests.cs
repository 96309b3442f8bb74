using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Xunit;

namespace Dranetia.Serenity.Tests
{
    // The in-memory system that stands in for the video server: the login and change-event paths that
    // the clients' login and source-list jobs rest on.
    public class SystemTests
    {
        private static string NewHost() => "site-" + Guid.NewGuid().ToString("N");

        [Fact]
        public async Task Login_is_refused_unless_the_system_holds_the_user_with_that_password()
        {
            var host = NewHost();
            SerenityStore.ForHost(host).AddUser("operator", "secret");
            var factory = new SerClientFactory(null, new SerenitySerializer());

            var wrong = await Assert.ThrowsAsync<SerenityException>(() => factory.CreateClientAsync(host, "operator", "guess", 443, true, "client"));
            Assert.Equal(SerenityCode.AuthBadCredentials, wrong.Code);
            await Assert.ThrowsAsync<SerenityException>(() => factory.CreateClientAsync(NewHost(), "operator", "secret", 443, true, "client"));

            var client = await factory.CreateClientAsync("https://" + host + ":443/", "operator", "secret", 443, true, "client");
            var user = await (await client.GetSystemAsync()).GetUserAsync();
            Assert.Equal("operator", user.Name);
        }

        [Fact]
        public async Task Changing_and_deleting_a_device_changes_the_system_and_tells_subscribers()
        {
            var host = NewHost();
            var store = SerenityStore.ForHost(host);
            // Changing and deleting a device takes the user's roles' /dev permission.
            ((StoreUser)store.AddUser("admin", "pw")).Roles = new List<ISerRole> { store.AddRole("devices", PermissionId.Devices) };
            store.AddDevice("Gate encoder", "192.0.2.10", DeviceType.Encoder);
            var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(host, "admin", "pw", 443, true, "client")).GetSystemAsync();
            var received = new List<ISerEvent>();
            var notifier = await system.GetSerEventNotifierAsync(true);
            notifier.OnEventReceived += (s, e) => received.Add(e);
            notifier.SubscribeForNotifications();

            var device = (await system.GetDevicesAsync()).Single();
            device.Name = "Front gate encoder";
            Assert.True(await device.SaveAsync());
            Assert.Equal("Front gate encoder", (await system.GetDevicesAsync(device.Id)).Single().Name);
            var modified = Assert.Single(received);
            Assert.Equal("admin/device_modified", modified.Situation_Type);
            Assert.Equal("Front gate encoder", modified.GetModChangesFromProperties()["name"]);
            Assert.False(modified.GetModChangesFromProperties().ContainsKey("ip"));

            Assert.True(await device.DeleteAsync());
            Assert.Empty(await system.GetDevicesAsync());
            Assert.Equal("admin/device_removed", received.Last().Situation_Type);
        }
    }
}
