/*
 * Code-behind that only loads the XAML layout for the filter view.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public partial class FilterView : UserControl
    {
        public FilterView()
        {
            InitializeComponent();
        }
    }
}
