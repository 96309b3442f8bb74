/*
 * Picks NewTagTemplate for new-tag items, ExistingTagTemplate for other tag items, and the base
 * choice for anything else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    public class TagDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ExistingTagTemplate { get; set; }
        public DataTemplate NewTagTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // This test comes first because a NewTagSelectorItem is also a TagSelectorItem and
            // would otherwise get the existing-tag template.
            if(item is NewTagSelectorItem)
            {
                return NewTagTemplate;
            }

            if(item is TagSelectorItem)
            {
                return ExistingTagTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
