/*
 * Observable holder for one UI flag telling whether the cell is the selected one, stored through
 * the base class's Set.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class DataSourceUIDataModel : SeObservableObject
    {
        private bool _isSelectedCell;

        public bool IsSelectedCell
        {
            get { return _isSelectedCell; }
            set { Set(ref _isSelectedCell, value); }
        }
    }
}
