/*
 * Tag item for a tag that does not exist yet; it passes an empty string to the base constructor
 * and adds FilterText, which notifies on every assignment.
 */
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    public class NewTagSelectorItem : TagSelectorItem
    {
        public NewTagSelectorItem() : base("")
        {

        }

        private string _filterText;
        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                _filterText = value;
                NotifyPropertyChanged("FilterText");
            }
        }
    }
}
