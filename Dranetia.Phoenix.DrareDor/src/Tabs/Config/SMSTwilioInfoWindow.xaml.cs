/*
 * Code-behind for the Twilio information dialog; its constructor only loads the XAML layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Interaction logic for SMSTwilioInfoWindow.xaml
    /// </summary>
    public partial class SMSTwilioInfoWindow : HighVisibilityDialog
	{		
        public SMSTwilioInfoWindow()
		{
			InitializeComponent();
		}
	}
}
