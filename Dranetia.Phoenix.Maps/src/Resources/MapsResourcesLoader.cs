/*
 * Extension method that hands the maps assembly's style and converter XAML pack URIs to
 * ThemeHelper for merging into the given resource dictionary.
 */
using System;
using System.Windows;
using Dranetia.Phoenix.Common.Themes;

namespace Dranetia.Phoenix.Maps.Resources
{
	public static class MapsResourcesLoader
	{
		public static void LoadMapsResources(this ResourceDictionary resources)
		{
			// Both URIs point at XAML compiled into the Dranetia.Phoenix.Maps assembly.
			ThemeHelper.AddMergedDictionaries(
				resources,
				UriKind.RelativeOrAbsolute,
				"pack://application:,,,/Dranetia.Phoenix.Maps;component/Resources/Styles.xaml",
				"pack://application:,,,/Dranetia.Phoenix.Maps;component/Resources/Converters.xaml");
		}
	}
}
