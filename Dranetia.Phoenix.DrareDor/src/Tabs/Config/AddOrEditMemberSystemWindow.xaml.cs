/*
 * Code-behind for a high-visibility dialog; its constructor only loads the dialog's XAML layout
 * through InitializeComponent.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
	/// <summary>
	/// Interaction logic for AddOrEditMemberSystemWindow.xaml
	/// </summary>
	public partial class AddOrEditMemberSystemWindow : HighVisibilityDialog
    {
        public AddOrEditMemberSystemWindow()
		{
			InitializeComponent();
		}
	}
}
