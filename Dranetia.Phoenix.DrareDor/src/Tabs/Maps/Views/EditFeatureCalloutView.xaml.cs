/*
 * A callout control satisfying ICloseable; Close only collapses it and leaves it in the visual
 * tree, and nothing here reads DialogResult.
 */
using Dranetia.Phoenix.Common.Interfaces;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
	/// <summary>
	/// Interaction logic for EditFeatureCalloutView.xaml
	/// </summary>
	public partial class EditFeatureCalloutView : UserControl, ICloseable
	{
		public bool? DialogResult { get; set; }

		public EditFeatureCalloutView()
		{
			InitializeComponent();
		}

		public void Close()
		{
			Visibility = System.Windows.Visibility.Collapsed;
		}
	}
}
