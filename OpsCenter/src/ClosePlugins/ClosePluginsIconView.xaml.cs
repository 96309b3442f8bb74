/*
 * Code-behind for a user control that clears the checked state of its popup button each time the
 * control becomes hidden, so the button does not stay checked while the control is out of view.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.ClosePlugins
{
    /// <summary>
    /// Interaction logic for ClosePluginsIconView.xaml
    /// </summary>
    public partial class ClosePluginsIconView : UserControl
    {
        public ClosePluginsIconView()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!this.IsVisible)
            {
                closePluginsPopupButton.IsChecked = false;
            }
        }
    }
}
