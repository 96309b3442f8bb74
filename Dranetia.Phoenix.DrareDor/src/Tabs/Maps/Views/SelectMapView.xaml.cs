using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
	/// <summary>
	/// Interaction logic for SelectMapView.xaml
	/// </summary>
	public partial class SelectMapView : UserControl
	{
		/// <summary>
		/// Map view layout defined in the XAML.
		/// </summary>
		public SelectMapView()
		{
			InitializeComponent();
		}
	}
}
