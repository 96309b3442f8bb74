/*
 * Empty view model deriving from SeViewModelBase; adds no members.
 */
using Dranetia.Phoenix.UI.ViewModel;
 
namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    public class ScreenArrangerViewModel : SeViewModelBase
    {
    }
}
