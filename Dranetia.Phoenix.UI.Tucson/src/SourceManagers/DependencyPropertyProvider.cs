using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    /// <summary>
    /// Provides list of DependencyPropertyDescriptors for different controls used in the SourceManager.
    /// </summary>
    public class DependencyPropertyProvider
    {
        private Dictionary<Type, HashSet<DependencyPropertyDescriptor>> _dependencyProperties;

        /// <summary>
        /// Each object, with its visual descendants, is scanned once here; descriptors found later
        /// for the same type are merged into one set.
        /// </summary>
        public DependencyPropertyProvider(params DependencyObject[] dependencyObjects)
        {
            _dependencyProperties = new Dictionary<Type, HashSet<DependencyPropertyDescriptor>>();

            foreach (var dependencyObject in dependencyObjects)
            {
                BuildPropertyDictionary(dependencyObject);
            }
        }

        /// <summary>
        /// Visibility is always collected, even when it has no binding.
        /// </summary>
        static readonly HashSet<string> AlwaysRequiredProperties = new HashSet<string> { "Visibility" };
        /// <summary>
        /// Returns the property dependency descriptors for the given element
        /// </summary>
        public HashSet<DependencyPropertyDescriptor> GetDependencyPropertyDescriptors(DependencyObject dependencyObj)
        {
            HashSet<DependencyPropertyDescriptor> dpd;
            if (dependencyObj == null || !_dependencyProperties.TryGetValue(dependencyObj.GetType(), out dpd))
            {
                dpd = new HashSet<DependencyPropertyDescriptor>();
            }

            return dpd;
        }

        /// <summary>
        /// Walks down the visual tree and examines all of the properties
        /// of all the controls to check if they are dependency properties
        /// and assigned to a binding
        /// </summary>
        private void BuildPropertyDictionary(DependencyObject dependencyObject)
        {
            // PropertyFilterOptions.All includes properties whose values are not set locally.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dependencyObject,
                new[] { new PropertyFilterAttribute(PropertyFilterOptions.All) });
            foreach (PropertyDescriptor prop in properties)
            {
                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(prop);
                // DependencyPropertyDescriptor.FromProperty returns null for plain CLR properties.
                if (dpd == null || dpd.DesignTimeOnly)
                {
                    // not a dependency property, or is design only, skip to next property
                    continue;
                }

                dpd.DependencyProperty.GetMetadata(dependencyObject);
                // The key is the runtime type. Two instances of one type merge their bound
                // properties, so a property bound on only one instance is still listed for both.
                if (BindingOperations.IsDataBound(dependencyObject, dpd.DependencyProperty)
                    || AlwaysRequiredProperties.Contains(dpd.Name))
                {
                    HashSet<DependencyPropertyDescriptor> dpeList;
                    var key = dependencyObject.GetType();
                    if (!_dependencyProperties.TryGetValue(key, out dpeList))
                    {
                        dpeList = new HashSet<DependencyPropertyDescriptor>();
                        _dependencyProperties.Add(key, dpeList);
                    }
                    dpeList.Add(dpd);
                }
            }

            // ApplyTemplate has to come before the walk, or a templated control has no visual
            // children yet and the template's bindings are missed.
            if (dependencyObject is FrameworkElement frameworkElement)
            {
                // get the style template in order to walk down the visual tree and include those xaml as well
                frameworkElement.ApplyTemplate();
                foreach (var child in frameworkElement.GetVisualChildren())
                {
                    if (child is DependencyObject dependencyObjectChild)
                    {
                        BuildPropertyDictionary(dependencyObjectChild);
                    }
                }
            }
        }
    }
}
