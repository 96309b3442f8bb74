using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The playback bar of an investigation or retrim tab; its view model is an InvestigationPlaybackBarViewModel.
    /// </summary>
    public partial class InvestigationPlaybackBarView : UserControl
    {
        public InvestigationPlaybackBarView()
        {
            InitializeComponent();
        }
    }
}
