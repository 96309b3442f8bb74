/*
 * View model for an empty cell; it adds nothing beyond handing its context and environment to the
 * base cell view model.
 */
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell
{
    public class EmptyCellViewModel : CellViewModelBase
    {
        public EmptyCellViewModel(ViewModelContext viewModelContext, CellEnvironment cellEnvironment)
            : base(viewModelContext, cellEnvironment)
        {
        }
    }
}
