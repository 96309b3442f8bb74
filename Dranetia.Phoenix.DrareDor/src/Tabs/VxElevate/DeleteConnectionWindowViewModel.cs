/*
 * Adds no members or behavior to CommonViewModelBase; its constructor is empty.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate
{
    public class DeleteConnectionWindowViewModel : CommonViewModelBase
    {

        public DeleteConnectionWindowViewModel()
        {

        }
    }
}
