/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{    
    public partial class StreamingPerformanceInfoView : UserControl
    {
        public StreamingPerformanceInfoView()
        {
            InitializeComponent();
        }
    }
}
