/*
 * A variant of the scope icon converter that uses grey icons. The base constructor runs first and
 * loads the colored icons. This constructor then overwrites all three, while the conversion logic
 * stays the same.
 */
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
	public class TabScopeIconConverterGrey : TabScopeIconConverter
	{
		public TabScopeIconConverterGrey()
		{
			GlobalIcon = Application.Current.Resources["GlobalIconGreyImage"] as ImageSource;
			OtherUserIcon = Application.Current.Resources["UserIcon16GreyImage"] as ImageSource;
			CollaborativeIcon = Application.Current.Resources["CollabTab16x14B1Image"] as ImageSource;
		}
	}
}
