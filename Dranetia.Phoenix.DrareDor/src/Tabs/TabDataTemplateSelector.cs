using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    public class TabDataTemplateSelector : DataTemplateSelector
    {
        #region Members

        /// <summary>
        /// Static and shared by every selector instance, so a view type resolved once is reused for
        /// the lifetime of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, DataTemplate> CachedDataTemplates = new ConcurrentDictionary<Type, DataTemplate>();

        #endregion

        #region Overriden Members

        /// <inheritdoc /> 
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are already UI elements need no template and get the default behaviour.
            if (item is UIElement)
            {
                return base.SelectTemplate(item, container);
            }

            // Template lookup is driven purely by the runtime type; a null item falls through to
            // the base selector.
            Type type = item?.GetType();
            if (type != null)
            {
                // get the data template that maps to this type from the cache
                if (CachedDataTemplates.TryGetValue(type, out DataTemplate dataTemplate))
                {
                    // return it
                    return dataTemplate;
                }

                // build and cache the data template from this type
                string viewName = type.FullName.Replace("ViewModel", "View");

                // if the type has a corresponding view
                if (viewName.HasValue())
                {
                    // get the type of the view
                    Type viewType = Type.GetType(viewName);
                    // Type.GetType with a bare full name only searches the calling assembly and
                    // mscorlib, so the view must live in a loaded assembly reachable that way or
                    // this is null.
                    if (viewType != null)
                    {
                        // create the data template for the view
                        dataTemplate = new DataTemplate();
                        // Each use of the template creates a fresh view instance through this
                        // factory; the view type needs a parameterless constructor.
                        var viewFactory = new FrameworkElementFactory(viewType);
                        dataTemplate.VisualTree = viewFactory;

                        // add it to the cache for faster lookup next time
                        CachedDataTemplates.AddOrUpdate(type, dataTemplate);

                        return dataTemplate;
                    }

                    // A view model with no matching view fails loudly instead of showing an empty
                    // tab; the lookup maps every "ViewModel" in the full name, namespace included,
                    // to "View".
                    throw new Exception($"The View {viewName} could not be found for the ViewModel {type}.");
                }
            }

            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
