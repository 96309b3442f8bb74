/*
 * Topmost confirmation dialog for an expired shared display password, built with a view model
 * resolved from the container. The typed ViewModel property returns null if the DataContext holds
 * another type.
 */
using Unity;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class SharedDisplayPasswordExpiredDialog : ConfirmationDialog
    {
        public SharedDisplayPasswordExpiredDialog() : base(ViewModelLocator.Container.Resolve<SharedDisplayPasswordExpiredDialogViewModel>())
        {
            this.Topmost = true;
        }

        public SharedDisplayPasswordExpiredDialogViewModel ViewModel
        {
            get
            {
                return DataContext as SharedDisplayPasswordExpiredDialogViewModel;
            }
        }
    }
}
