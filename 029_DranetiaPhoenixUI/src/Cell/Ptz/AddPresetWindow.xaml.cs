using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Tab.EventList;
using Dranetia.Phoenix.UI.Cell.Events;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Events;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Interaction logic for AddPresetWindow.xaml
    /// </summary>
    public partial class AddPresetWindow : HighVisibilityDialog
    {
        public AddPresetWindow()
        {
            InitializeComponent();
        }
    }
}
