/*
 * Code-behind for the schedule data source filter control; its constructor only builds the content
 * declared in the XAML.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
	using Dranetia.Phoenix.Common.Components.TagSelector;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for FilterScheduleDataSource.xaml
	/// </summary>
	public partial class FilterScheduleDataSource : UserControl
	{
		public FilterScheduleDataSource()
		{
			InitializeComponent();
		}
	}
}
