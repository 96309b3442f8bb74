/*
 * Code-behind for the SMTP test window, a HighVisibilityDialog that only loads its XAML content.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class SmtpTestConnectionWindow : HighVisibilityDialog
    {
        public SmtpTestConnectionWindow()
        {
            InitializeComponent();
        }
    }
}
