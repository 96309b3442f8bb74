using System.Windows;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Services.ModalDialog;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// Base of the product's dialog windows: not in the task bar, not resizable, sized to its content and centred on its
    /// owner (or on the screen when it is shown by the whole application).
    /// </summary>
    public class DialogWindow : ThemedWindow, ICloseable
    {
        private ModalDialogShownByType _shownBy = ModalDialogShownByType.Window;

        public DialogWindow()
        {
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            IsWindowMinimizable = false;
            IsWindowMaximizable = false;
            IsWindowRestorable = false;
        }

        public ModalDialogShownByType ShownBy
        {
            get { return _shownBy; }
            set
            {
                _shownBy = value;
                if (value == ModalDialogShownByType.FullWindow)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
        }

        /// <summary>The dialog's view model, when its data context is one.</summary>
        public DialogViewModelBase ViewModel => DataContext as DialogViewModelBase;
    }
}
