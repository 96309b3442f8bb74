using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate
{
    /// <summary>
    /// The cloud link tab; TabDataTemplateSelector finds it by the name of VxElevateTabViewModel.
    /// </summary>
    public partial class VxElevateTabView : UserControl
    {
        public VxElevateTabView()
        {
            InitializeComponent();
        }
    }
}
