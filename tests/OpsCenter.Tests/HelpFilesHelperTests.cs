using System.Globalization;
using System.IO;
using System.Threading;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Util;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // Help opens the help file of the UI's culture from HelpFiles beside the program (where the installer puts
    // it), else the en-US one; with neither there, nothing opens.
    public class HelpFilesHelperTests
    {
        [Fact]
        public void Help_opens_the_installed_file_of_the_culture_or_en_US_and_nothing_without_one()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var locations = Substitute.For<IHelpFilesLocations>();
            locations.AssemblyPath.Returns(folder);
            locations.OcHelpFilePath.Returns("HelpFiles/OpCenterClient.{0}.xps");
            locations.HelpFileExists(Arg.Any<string>()).Returns(call => File.Exists(call.Arg<string>()));
            var windows = Substitute.For<IGlobalWindowManager>();
            var helper = new HelpFilesHelper(windows, locations);
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            try
            {
                helper.ShowHelpMenuHelp();
                windows.DidNotReceiveWithAnyArgs().ShowDocumentViewerWindow(null, null);

                Directory.CreateDirectory(Path.Combine(folder, "HelpFiles"));
                File.WriteAllText(Path.Combine(folder, "HelpFiles/OpCenterClient.en-US.xps"), "");
                helper.ShowHelpMenuHelp();
                windows.Received(1).ShowDocumentViewerWindow(Path.Combine(folder, "HelpFiles/OpCenterClient.en-US.xps"),
                    Path.Combine(folder, "HelpFiles/OpCenterClient.en-US.xps"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                Directory.Delete(folder, true);
            }
        }
    }
}
