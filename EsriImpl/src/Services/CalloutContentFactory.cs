/*
 * Builds callout content by parsing XAML, wrapping the result in a Border and pairing it with its
 * feature.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using EsriImpl.Models;
using VxMap.API.Models;

namespace EsriImpl.Services
{
	internal static class CalloutContentFactory
	{
		public static CalloutContainerModel Get(Feature feature, string calloutContentXaml)
		{
			if (string.IsNullOrWhiteSpace(calloutContentXaml))
			{
				throw new ArgumentNullException(nameof(calloutContentXaml), "XAML must be defined.");
			}
			if (feature == null)
			{
				throw new ArgumentNullException(nameof(feature));
			}
			// Malformed XAML makes Parse throw; a root that is not a UIElement yields null,
			// leaving the Border empty.
			UIElement ui = XamlReader.Parse(calloutContentXaml) as UIElement;
			return new CalloutContainerModel(new Border { Child = ui }, feature);
		}
	}
}
