/*
 * Code-behind for the site configuration control; its constructor only builds the components
 * declared in its markup.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for SiteConfigurationView
    /// </summary>
    public partial class SiteConfigurationView : UserControl
    {
        public SiteConfigurationView()
        {
            InitializeComponent();
        }
    }
}
