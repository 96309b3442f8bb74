using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public partial class MapDeviceRecorderWindow : HighVisibilityDialog
    {
        public MapDeviceRecorderWindow()
        {
            InitializeComponent();
        }
    }
}
