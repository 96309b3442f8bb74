using System.Windows.Controls;
using VxMap.UI.ViewModels;

namespace VxMap.UI.Views
{
    /// <summary>
    /// The map chooser popup (at start-up or on an alarm).
    /// </summary>
    public partial class LoadMapView : UserControl
    {
        public LoadMapView(ILoadMapViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
