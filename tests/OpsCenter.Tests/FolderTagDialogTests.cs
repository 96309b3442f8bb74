using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using Xunit;

namespace OpsCenter.Tests
{
    // Add folder tag: the dialog's Add still reaches the system after a garbage collection (its command keeps the
    // closure over the user and the parent alive). The workspace list's Open, built the same way, ends in the workspace
    // manager's recall, which asks through a WPF dialog and opens its windows through the window manager (WPF), which
    // doesn't run here.
    public class FolderTagDialogTests
    {
        [Fact]
        public async Task Add_still_adds_the_folder_tag_after_a_garbage_collection()
        {
            string host = "tag-dialog-" + Guid.NewGuid().ToString("N");
            SerenityStore.ForHost(host).AddUser("operator", "pw");
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var dialog = NewDialog(await system.GetUserAsync());

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            dialog.AddCommand.Execute(null);

            for (int i = 0; i < 100 && !dialog.TagAdded; i++)
            {
                await Task.Delay(50);
            }

            Assert.True(dialog.TagAdded);
            Assert.Contains(await system.GetAllFolderTags(), t => t.Name == "Entrances");
        }

        // Built as the folder tags view builds it, in a frame of its own, so nothing on the test's stack holds the
        // command's closure.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AddFolderTagDialogViewModel NewDialog(ISerUser user) =>
            new AddFolderTagDialogViewModel(user, null) { Name = "Entrances" };
    }
}
