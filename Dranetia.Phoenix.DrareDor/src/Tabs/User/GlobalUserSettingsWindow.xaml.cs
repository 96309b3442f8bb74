using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public partial class GlobalUserSettingsWindow : HighVisibilityDialog
    {
        public GlobalUserSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
