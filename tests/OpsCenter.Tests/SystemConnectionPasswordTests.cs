using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // Editing a system in multi-system mode: a password box the user didn't touch keeps the saved password.
    public class SystemConnectionPasswordTests
    {
        [Fact]
        public void An_edited_system_with_an_untouched_password_box_keeps_its_password()
        {
            var configuration = new ConfigurationModel();
            configuration.AddSite(new SystemConfigurationModel { ServerAddress = "hq.example", UserName = "operator", UserPassword = "site-secret" });
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            login.SaveConfiguration(configuration).Returns(true);
            var edit = new EditSystemConnectionViewModel(Substitute.For<IGlobalWindowManager>(), login, new SerClientFactory(null, new SerenitySerializer()),
                new SystemConfigurationModel(configuration.Sites[0]), true, Substitute.For<ISchedulerFactory>()) { Notes = "Head office" };

            edit.SaveSystemConnectionCommand.Execute(new object[] { new SimpleMaskedText(string.Empty), null });

            Assert.Equal("Head office", configuration.Sites[0].Notes);
            Assert.Equal("site-secret", configuration.Sites[0].UserPassword);
        }
    }
}
