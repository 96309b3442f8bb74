using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for EventsView.xaml
    /// </summary>
    public partial class EventsView : UserControl
    {
        /// <summary>
        /// The view holds no logic. Its behaviour comes from XAML and the bound view model.
        /// </summary>
        public EventsView()
        {
            InitializeComponent();
        }
    }
}
