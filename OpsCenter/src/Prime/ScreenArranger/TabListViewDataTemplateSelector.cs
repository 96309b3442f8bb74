using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Class TabListViewDataTemplateSelector
    /// </summary>
    public class TabListViewDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the tab data template.
        /// </summary>
        /// <value>The tab data template.</value>
        public DataTemplate TabDataTemplate { get; set; }
        /// <summary>
        /// Gets or sets the investigation data template.
        /// </summary>
        /// <value>The investigation data template.</value>
        public DataTemplate InvestigationDataTemplate { get; set; }
        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Without a framework element container, or with no item, no template applies and null
            // falls back to the default presentation.
            if (!(container is FrameworkElement) || item == null)
            {
                return null;
            }

            // Items that are not tab definitions get no template.
            var tab = item as TabDefinitionModel;

            if (tab == null)
                return null;
            // Only normal and investigation tabs have templates; every other tab type, such as a
            // sequence tab, falls through to null.
            switch (tab.TabType)
            {
                case Serenity.Interfaces.Custom.TabType.Normal:
                    return TabDataTemplate;
                case Serenity.Interfaces.Custom.TabType.Investigation:
                    return InvestigationDataTemplate;
            }
            return null;
        }
    }
}
