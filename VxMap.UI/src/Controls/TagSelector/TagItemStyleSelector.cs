using System.Windows;
using System.Windows.Controls;

namespace VxMap.UI.Controls.TagSelector
{
    /// <summary>
    /// Provides styles for various TagSelectorItems that form the suggestion list.
    /// </summary>
    public class TagItemStyleSelector : StyleSelector
    {
        /// <summary>
        /// The style to use for already-existing tags.
        /// </summary>
        public Style ExistingTagStyle { get; set; }

        /// <summary>
        /// The style to use for new tags.
        /// </summary>
        public Style NewTagStyle { get; set; }

        /// <summary>
        /// Select the correct style for the given tag suggestion object.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // NewTagSelectorItem is checked first because it derives from TagSelectorItem and
            // would otherwise get ExistingTagStyle.
            if (item is NewTagSelectorItem)
            {
                return NewTagStyle;
            }

            if (item is TagSelectorItem)
            {
                return ExistingTagStyle;
            }

            // Items that are not tag selector items fall back to the default selection.
            return base.SelectStyle(item, container);
        }
    }
}
