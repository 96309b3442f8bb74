/*
 * A list box whose generated item containers are TagSelectorListBoxItem instances instead of plain
 * ListBoxItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace VxMap.UI.Controls.TagSelector
{
    public class TagSelectorListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TagSelectorListBoxItem();
        }
    }

    public class TagSelectorListBoxItem : ListBoxItem
    {
        public TagSelectorListBoxItem()
        {

        }
    }
}
