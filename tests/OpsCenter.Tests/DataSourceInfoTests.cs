using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using GalaSoft.MvvmLight.Messaging;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The source info panel lists the storages a source records to, each with the recorder it is on.
    public class DataSourceInfoTests
    {
        [Fact]
        public async Task The_info_panel_lists_the_storages_with_their_recorders()
        {
            var store = SerenityStore.ForHost("info-" + Guid.NewGuid().ToString("N"));
            var recorder = store.AddDevice("Recorder 2", null, Dranetia.Serenity.Interfaces.DeviceType.Vms);
            var camera = (StoreDataSource)store.AddDataSource("Dock", 3);
            camera.EmbeddedDataStorages = new List<ISerDataStorage> { new StoreDataStorage(store, "Bay 2", DataStorageType.RECORDER) { EmbeddedDevice = recorder } };
            var info = new DataSourceInfoViewModel(camera, Substitute.For<IWorkspaceManager>(), Substitute.For<ILoginManager>(),
                Substitute.For<IDispatcher>(), Substitute.For<ISecurityManager>(), null, Substitute.For<ISchedulerFactory>(),
                Substitute.For<IMessenger>(), null, null, false);

            await info.LoadDataStoragesDetail();

            var storage = info.DataStorages.Single();
            Assert.Equal("Bay 2", storage.Name);
            Assert.Same(recorder, storage.SerDevice);
        }
    }
}
