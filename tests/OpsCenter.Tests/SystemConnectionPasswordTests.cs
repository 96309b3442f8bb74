using System;
using System.IO;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity.Transport;
using NodaTime;
using Xunit;

namespace OpsCenter.Tests
{
    // Editing a system in multi-system mode: a password box the user didn't touch keeps the saved password, in the
    // login manager's configuration and in the Configuration.xml that the next connect reads.
    public class SystemConnectionPasswordTests
    {
        [Fact]
        public void An_edited_system_with_an_untouched_password_box_keeps_its_password()
        {
            string workstationData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // The services that saving doesn't reach (decoders, time, windows) are left out.
            var login = new LoginManager(new Orchestrator(null, null, SystemClock.Instance), new SecurityManager(new SerRepository()),
                new WorkstationDataRepository(workstationData), null, null, null);
            login.ConfigurationModel.AddSite(new SystemConfigurationModel { ServerAddress = "hq.example", UserName = "operator", UserPassword = "site-secret" });
            var edit = new EditSystemConnectionViewModel(null, login, new SerClientFactory(null, new SerenitySerializer()),
                new SystemConfigurationModel(login.ConfigurationModel.Sites[0]), true, new SchedulerFactory()) { Notes = "Head office" };
            try
            {
                edit.SaveSystemConnectionCommand.Execute(new object[] { new SimpleMaskedText(string.Empty), null });

                Assert.Equal("site-secret", login.ConfigurationModel.Sites[0].UserPassword);
                var saved = ConfigurationFileHelper.LoadConfiguration(true).Sites[0];
                Assert.Equal("Head office", saved.Notes);
                Assert.Equal("site-secret", saved.UserPassword);
            }
            finally
            {
                File.Delete(Path.Combine(CommonDirectories.CommonAppDataFolder, ConfigurationFileHelper.STORED_FILE_NAME));
                File.Delete(workstationData);
            }
        }
    }
}
