using System.Windows.Controls;

namespace VxMap.UI.Views
{
    /// <summary>
    /// The tooltip of a drawing link (and of an access point or alarm input) on the map.
    /// </summary>
    public partial class DrawingInfoView : UserControl
    {
        public DrawingInfoView()
        {
            InitializeComponent();
        }
    }
}
