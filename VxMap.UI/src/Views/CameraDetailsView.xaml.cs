using System.Windows.Controls;

namespace VxMap.UI.Views
{
    /// <summary>
    /// This should not be subclassed as it's XAML will not be inhereted or reused
    /// </summary>
    public partial class CameraDetailsView : DetailsView
    {
        /// <summary>
        /// Holds only the XAML setup; any behaviour comes from DetailsView navigation.
        /// </summary>
        public CameraDetailsView()
        {
            InitializeComponent();
        }
    }
}
