using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// One button of a confirmation dialog: its text, the command it runs and whether it is the default (Enter) or the
    /// cancel (Escape) button. A cancel button closes the dialog with a false result, any other button with true.
    /// </summary>
    public class DialogButtonModel
    {
        public DialogButtonModel(string text = null, ICommand command = null, object commandParameter = null,
            bool isDefault = false, bool isCancel = false, bool shouldCloseWindowOnExecution = true)
        {
            Text = text;
            Command = command;
            CommandParameter = commandParameter;
            DefaultButton = isDefault;
            CancelButton = isCancel;
            ShouldCloseWindowOnExecution = shouldCloseWindowOnExecution;
        }

        public string Text { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public bool DefaultButton { get; set; }

        public bool CancelButton { get; set; }

        /// <summary>
        /// False keeps the dialog open after the button's command has run.
        /// </summary>
        public bool ShouldCloseWindowOnExecution { get; set; }

        /// <summary>The parameter the command runs with (the same as <see cref="CommandParameter"/>).</summary>
        public object CommandArg { get => CommandParameter; set => CommandParameter = value; }

        /// <summary>Whether the dialog closes when the button runs (ShouldCloseWindowOnExecution).</summary>
        public bool AutoClosesDialog { get => ShouldCloseWindowOnExecution; set => ShouldCloseWindowOnExecution = value; }
    }
}
