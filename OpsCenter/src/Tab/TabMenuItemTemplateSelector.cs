using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Chooses a menu item template by whether the item is a tab definition with an empty TabID or an unnamed gallery entry;
    /// returns null for anything else so WPF falls back to its default template.
    /// </summary>
    public class TabMenuItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmptyLayoutTemplate { get; set; }

        public DataTemplate TabTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement && item != null)
            {
                if (item is TabDefinitionModel)
                {
                    // An empty TabID marks an entry that is not a saved tab, shown with the empty
                    // layout template, as is a gallery entry without a name of its own (a grid).
                    var tab = (TabDefinitionModel)item;
                    if (tab.TabID == System.Guid.Empty || (tab is PredefinedTabDefinitionModel && string.IsNullOrEmpty(tab.Name)))
                    {
                        return EmptyLayoutTemplate;
                    }

                    return TabTemplate;
                }
            }

            return null;
        }
    }
}
