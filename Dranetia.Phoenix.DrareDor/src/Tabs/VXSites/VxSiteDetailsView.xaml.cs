/*
 * Code-behind for the Vx site details control; its constructor only builds the components declared
 * in its markup.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for VxSiteDetailsView.xaml
    /// </summary>
    public partial class VxSiteDetailsView : UserControl
    {
        public VxSiteDetailsView()
        {
            InitializeComponent();
        }
    }
}
