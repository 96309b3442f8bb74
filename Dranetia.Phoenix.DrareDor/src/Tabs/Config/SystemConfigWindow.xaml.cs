using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class SystemConfigWindow : HighVisibilityDialog
    {
        public SystemConfigWindow()
        {
            InitializeComponent();
        }
    }
}
