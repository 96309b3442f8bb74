using System.Windows.Controls;
using VxMap.UI.ViewModels;

namespace VxMap.UI.Views
{
    /// <summary>
    /// The debug panel: the raw event log, and centring on a typed camera.
    /// </summary>
    public partial class DebugPrimeView : UserControl
    {
        public DebugPrimeView(DebugPrimeViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
