/*
 * Topmost confirmation dialog for a shared display login failure, built with a view model resolved
 * from the container. The typed ViewModel property returns null if the DataContext holds another
 * type.
 */
using Unity;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class SharedDisplayLoginFailureDialog : ConfirmationDialog
    {
        public SharedDisplayLoginFailureDialog():base(ViewModelLocator.Container.Resolve<SharedDisplayLoginFailureDialogViewModel>())
        {
            this.Topmost = true;
        }

        public SharedDisplayLoginFailureDialogViewModel ViewModel
        {
            get
            {
                return DataContext as SharedDisplayLoginFailureDialogViewModel;
            }
        }
    }
}
