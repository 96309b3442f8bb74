/*
 * Wraps a callout's content in a padded dark-grey border and keeps that border's data context
 * bound to a wrapper around the current feature, rebuilding the binding on the UI thread whenever
 * the feature changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EsriImpl.Services;
using EsriImpl.Services.Binding;
using VxMap.API.Models;

namespace EsriImpl.Models
{
	internal class CalloutContainerModel
	{
	    private Feature _feature;

	    public CalloutContainerModel(FrameworkElement ui, Feature feature)
		{
		    UI = new Border
		    {
		        Background = new SolidColorBrush(Color.FromRgb(85, 85, 85)),
		        Child = ui,
		        Padding = new Thickness(10.0)
		    };
		    // Assigned after UI is built, because the setter uses UI's dispatcher.
		    Feature = feature;
		}

		public FrameworkElement UI { get; }
		public Feature Feature
	    {
	        get { return _feature; }
	        set
	        {
	            _feature = value;
	            UI.Dispatcher.Invoke((Action)(() =>
	            {
	                UI.DataContext = null;
	                UI.DataContext = BindingWrapper.Create(_feature);
	            }));
	        }
	    }

	}
}
