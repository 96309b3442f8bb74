/*
 * Declares confirmation dialogs that return a nullable bool. The owner is an ISerWindow or a WPF
 * Window, and shutdown confirmations accept both, each optional.
 */
using System.Windows;
using Dranetia.Phoenix.UI.Login;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Serenity.Interfaces.Custom;

    public interface IConfirmationDialogComponent
    {
        bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, ISerWindow owner = null);

        bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, Window owningWindow);

        bool? ShowShutdownConfirmationDialog(ShutdownConfirmationDialogViewModel viewModel, ISerWindow owner = null, Window ownerWindow = null);
    }
}
