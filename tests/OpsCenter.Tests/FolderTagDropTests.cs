using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GongSolutions.Wpf.DragDrop;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A source dragged out of a folder tag onto the tags window's source list leaves that folder on its system.
    public class FolderTagDropTests
    {
        [Fact]
        public async Task A_source_dropped_on_the_source_list_leaves_its_folder()
        {
            string host = "tags-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var camera = store.AddDataSource("Gate", 12);
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            await (await system.GetUserAsync()).AddNewFolderTag("Entrances");
            var tag = (await system.GetAllFolderTags()).Single();
            tag.LinkedResourceIds.Add(camera.ID);
            await tag.SaveAsync();
            var security = Substitute.For<ISecurityManager>();
            security.Repository.Returns(new SerRepository());
            var folders = new FolderTagsViewModel(security, Substitute.For<IGlobalWindowManager>(), Substitute.For<ITreeViewManager>());
            var folder = new FolderTagTreeNodeModel(tag, null);
            var node = new DataSourceTreeNodeModel(camera, folder);
            folder.AddChild(node);
            var drop = Substitute.For<IDropInfo>();
            drop.Data.Returns(node);

            ((IDropTarget)folders.ListDropHandler).Drop(drop);

            Assert.Empty(folder.Children);
            Assert.DoesNotContain(camera.ID, (await system.GetAllFolderTags()).Single().LinkedResourceIds);
        }
    }
}
