using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Interaction logic for UserDetailView.xaml
    /// </summary>
    public partial class UserDetailView : UserControl
    {
        /// <summary>
        /// View only; logic sits in its XAML and bindings.
        /// </summary>
        public UserDetailView()
        {
            InitializeComponent();
        }
    }
}
