/*
 * Code-behind for the SMS test-connection dialog; the constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Interaction logic for SMSTestConnectionWindow.xaml
    /// </summary>
    public partial class SMSTestConnectionWindow : HighVisibilityDialog
	{		
        public SMSTestConnectionWindow()
		{
			InitializeComponent();
		}
	}
}
