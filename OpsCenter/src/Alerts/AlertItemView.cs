using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// The view of one alert in the alert list.
    /// </summary>
    public partial class AlertItemView : UserControl
    {
        public AlertItemView()
        {
            InitializeComponent();
        }
    }
}
