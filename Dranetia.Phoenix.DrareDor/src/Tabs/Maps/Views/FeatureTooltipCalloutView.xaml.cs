using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
	/// <summary>
	/// Interaction logic for FeatureTooltipCalloutView.xaml
	/// </summary>
	public partial class FeatureTooltipCalloutView : UserControl
	{
		/// <summary>
		/// Tooltip callout whose data context is set by the map view on a left click.
		/// </summary>
		public FeatureTooltipCalloutView()
		{
			InitializeComponent();
		}
	}
}
