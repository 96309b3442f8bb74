using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public partial class EventConfigurationWindow : HighVisibilityDialog
    {
        public EventConfigurationWindow()
        {
            InitializeComponent();
        }
    }
}
