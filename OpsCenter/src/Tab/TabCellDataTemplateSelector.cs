/*
 * Picks a tab cell's data template from its view model's concrete type. Video, plugin and overlay
 * plugin cells get their own templates, and anything else gets EmptyTemplate, including null or
 * non-cell items and containers that aren't FrameworkElements.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabCellDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmptyTemplate { get; set; }

        public DataTemplate VideoTemplate { get; set; }
        public DataTemplate PluginTemplate { get; set; }
        public DataTemplate OverlayPluginTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The type tests run in order, so a type matching more than one gets the first
            // template.
            if (container is FrameworkElement && item != null && item is CellViewModelBase)
            {
                if (item is VideoCellViewModel)
                {
                    return VideoTemplate;
                }
                else if (item is PluginCellViewModel)
                {
                    return PluginTemplate;
                }
                else if (item is OverlayPluginCellViewModel)
                {
                    return OverlayPluginTemplate;
                }                
            }
            return EmptyTemplate;
        }        
    }
}
