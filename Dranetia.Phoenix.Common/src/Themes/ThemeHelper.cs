using System;
using System.Windows;

namespace Dranetia.Phoenix.Common.Themes
{
    /// <summary>
    /// Loads the resource dictionaries of an application at start-up.
    /// </summary>
    public static class ThemeHelper
    {
        private const string GlobalDictionary = "pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/Global.xaml";
        private const string ImagesDictionary = "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Images.xaml";
        private const string ColorsDictionary = "pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/UXGGlobalStyles.xaml";

        /// <summary>
        /// Merges the resources that every application of the product shares into the given resources.
        /// </summary>
        public static void ImportGlobalResourceDictionaries(ResourceDictionary resources)
        {
            AddMergedDictionaries(resources, UriKind.Absolute, GlobalDictionary, ImagesDictionary, ColorsDictionary);
        }

        /// <summary>
        /// Merges the dictionaries found at the given sources, in order, so a later one overrides the keys of an
        /// earlier one.
        /// </summary>
        public static void AddMergedDictionaries(ResourceDictionary resources, UriKind uriKind, params string[] sources)
        {
            foreach (var source in sources)
            {
                resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(source, uriKind) });
            }
        }
    }
}
