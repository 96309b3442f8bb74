using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// View model of a <see cref="ConfirmationDialog"/>: a title, a message, an optional "do not show this again" check box
    /// and a row of buttons. A button runs its command and then closes the dialog; the result is false for the cancel
    /// button and true for any other.
    /// </summary>
    public class ConfirmationDialogViewModel : DialogViewModelBase
    {
        private ICloseable _window;
        private bool _doNotShowThisWarning;

        /// <summary>For dialogs that set their title, text and buttons themselves.</summary>
        protected ConfirmationDialogViewModel()
            : this(null, null, new DialogButtonModel[0])
        {
        }

        public ConfirmationDialogViewModel(string title, string message, params DialogButtonModel[] buttons)
            : this(title, message, (double?)null, null, buttons)
        {
        }

        public ConfirmationDialogViewModel(string title, string message, double? preferredWidth, params DialogButtonModel[] buttons)
            : this(title, message, preferredWidth, null, buttons)
        {
        }

        /// <summary>
        /// A non-empty <paramref name="doNotShowKey"/> shows the "do not show this again" check box, whose state is read
        /// back from <see cref="DoNotShowThisWarning"/>.
        /// </summary>
        public ConfirmationDialogViewModel(string title, string message, double? preferredWidth = null, string doNotShowKey = null,
            params DialogButtonModel[] buttons)
        {
            DialogTitle = title;
            DialogText = message;
            if (preferredWidth.HasValue)
            {
                DialogWidth = preferredWidth.Value;
            }
            DoNotShowKey = doNotShowKey;
            ButtonCommand = new RelayCommand<DialogButtonModel>(b => ExecuteButtonCommand(b, _window), b => CanExecuteButtonCommand(b, _window));
            SetButtons(buttons);
        }

        /// <summary>
        /// <paramref name="emphasizedTitle"/> is shown in bold after the title.
        /// </summary>
        public ConfirmationDialogViewModel(string title, string message, string emphasizedTitle, params DialogButtonModel[] buttons)
            : this(title, message, (double?)null, null, buttons)
        {
            DialogEmphasizedTitle = emphasizedTitle;
        }

        public ConfirmationDialogViewModel(string title, string message, bool isHeaderLineVisible, params DialogButtonModel[] buttons)
            : this(title, message, (double?)null, null, buttons)
        {
            IsHeaderLineVisible = isHeaderLineVisible;
        }

        public ObservableCollection<DialogButtonModel> Buttons { get; } = new ObservableCollection<DialogButtonModel>();

        /// <summary>
        /// Runs the button given as the parameter.
        /// </summary>
        public RelayCommand<DialogButtonModel> ButtonCommand { get; }

        /// <summary>
        /// The button that Escape presses, if the dialog has one.
        /// </summary>
        public DialogButtonModel CancelButtonModel => Buttons.FirstOrDefault(b => b.CancelButton);

        public string DoNotShowKey { get; }

        public bool IsDoNotShowVisible => !string.IsNullOrEmpty(DoNotShowKey);

        public bool DoNotShowThisWarning
        {
            get { return _doNotShowThisWarning; }
            set { Set(ref _doNotShowThisWarning, value); }
        }

        /// <summary>
        /// Replaces the buttons of the dialog. Without any button the dialog gets a default "OK".
        /// </summary>
        public void SetButtons(params DialogButtonModel[] buttons)
        {
            Buttons.Clear();
            if (buttons == null || buttons.Length == 0)
            {
                buttons = new DialogButtonModel[] { new DialogButtonDefault() };
            }
            foreach (var button in buttons)
            {
                if (button != null)
                {
                    Buttons.Add(button);
                }
            }
            RaisePropertyChanged(nameof(CancelButtonModel));
        }

        /// <summary>
        /// The dialog that shows this view model; the buttons close it.
        /// </summary>
        protected ICloseable Window => _window;

        public void AttachWindow(ICloseable window)
        {
            _window = window;
            DialogResult = null;
        }

        protected virtual void ExecuteButtonCommand(DialogButtonModel button, ICloseable window)
        {
            if (button == null)
            {
                return;
            }
            if (button.Command != null && button.Command.CanExecute(button.CommandParameter))
            {
                button.Command.Execute(button.CommandParameter);
            }
            if (button.ShouldCloseWindowOnExecution)
            {
                DialogResult = !button.CancelButton;
                window?.Close();
            }
        }

        protected virtual bool CanExecuteButtonCommand(DialogButtonModel button, ICloseable window)
        {
            return button != null;
        }
    
        /// <summary>Closes the dialog's window without an answer, as its cancel button would.</summary>
        public void CloseDialog()
        {
            _window?.Close();
        }

        /// <summary>The key under which "do not show this again" is remembered (<see cref="DoNotShowKey"/>).</summary>
        public string WarningKey => DoNotShowKey;
    }
}
