using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Tags
{
	/// <summary>
	/// Interaction logic for TagsSettingGroupView.xaml
	/// </summary>
	public partial class TagsSettingGroupView : UserControl
	{
		public TagsSettingGroupView()
		{
			InitializeComponent();
		}
	}
}
