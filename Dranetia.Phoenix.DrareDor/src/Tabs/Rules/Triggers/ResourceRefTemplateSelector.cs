/*
 * Picks a WPF data template for each ResourceRefModel by comparing its Type string with two fixed
 * values, so one list can show data-source and tag references differently. Items that are not a
 * ResourceRefModel get no template (null).
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    public class ResourceRefTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DataSourceTemplate { get; set; }
        public DataTemplate TagTemplate { get; set; }

        private const string DATASOURCE = "DataSource";
        private const string TAG = "Tag";
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var resourceRefModel = item as ResourceRefModel;

            if (resourceRefModel == null)
            {
                return null;
            }

            if (resourceRefModel.Type == DATASOURCE)
            {
                return DataSourceTemplate;
            }
            if (resourceRefModel.Type == TAG)
            {
                return TagTemplate;
            }

            // Any other Type value, including null, falls back to the data-source template.
            return DataSourceTemplate;
        }
    }
}
