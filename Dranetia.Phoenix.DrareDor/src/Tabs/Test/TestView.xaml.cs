using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Test
{
    /// <summary>
    /// Interaction logic for TestView.xaml
    /// </summary>
    public partial class TestView : UserControl
    {
        /// <summary>
        /// The two list boxes share the height evenly in two star rows.
        /// </summary>
        public TestView()
        {
            InitializeComponent();
        }
    }
}
