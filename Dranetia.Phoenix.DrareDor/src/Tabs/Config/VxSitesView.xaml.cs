/*
 * Code-behind for the sites configuration view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Interaction logic for VxSitesView.xaml
    /// </summary>
    public partial class VxSitesView : UserControl
    {
        public VxSitesView()
        {
            InitializeComponent();
        }        
    }
    
}
