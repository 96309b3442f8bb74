using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The source list's Edit opens EditDataSourceDialog on its view model; an edit enables Save (its command
    // is told), and Save stores the name on the server and closes the dialog; a save that throws leaves the source as
    // it was and shows the error.
    public class EditDataSourceDialogViewModelTests
    {
        [Fact]
        public void An_edit_enables_Save_which_stores_the_source_and_closes_the_dialog()
        {
            var source = Substitute.For<ISerDataSource>();
            source.Name = "Gate";
            source.SaveAsync().Returns(Task.FromResult(true));
            var windows = Substitute.For<IGlobalWindowManager>();
            var dialog = new EditDataSourceDialogViewModel(windows, Substitute.For<ISecurityManager>());
            dialog.SourceDataSource = new OccDataSourceModel(source);
            int raised = 0;
            dialog.SaveCommand.CanExecuteChanged += (s, e) => raised++;
            Assert.False(dialog.SaveCommand.CanExecute(null));

            dialog.EditedDataSource.Name = "North gate";
            Assert.True(raised > 0);
            Assert.True(dialog.SaveCommand.CanExecute(null));

            dialog.SaveCommand.Execute(null);
            Assert.Equal("North gate", source.Name);
            windows.Received(1).CloseWindow(dialog);
        }

        [Fact]
        public void A_save_that_throws_puts_the_source_back_and_keeps_the_dialog_open()
        {
            var source = Substitute.For<ISerDataSource>();
            source.Name = "Gate";
            source.SaveAsync().Returns(Task.FromException<bool>(new System.TimeoutException("server unreachable")));
            var windows = Substitute.For<IGlobalWindowManager>();
            var dialog = new EditDataSourceDialogViewModel(windows, Substitute.For<ISecurityManager>());
            dialog.SourceDataSource = new OccDataSourceModel(source);

            dialog.EditedDataSource.Name = "North gate";
            dialog.SaveCommand.Execute(null);

            Assert.Equal("Gate", source.Name);
            Assert.NotNull(dialog.ErrorMessage);
            Assert.False(dialog.IsSaveInProgress);
            windows.DidNotReceive().CloseWindow(dialog);
        }
    }
}
