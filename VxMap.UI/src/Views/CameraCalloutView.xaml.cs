using System.Windows.Controls;

namespace VxMap.UI.Views
{
    /// <summary>
    /// Interaction logic for CameraCalloutView.xaml
    /// </summary>
    public partial class CameraCalloutView : UserControl
    {
        /// <summary>
        /// Holds only the XAML setup; there is no code-behind logic.
        /// </summary>
        public CameraCalloutView()
        {
            InitializeComponent();
        }
    }
}
