/*
 * Hosts the recorder assignment window: the view-model constructor sets the data context, and
 * ICloseable lets view-model commands close the window.
 */
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public partial class RecorderAssignmentWindow : ThemedWindow, ICloseable
    {
        public RecorderAssignmentWindow()
        {
            InitializeComponent();
        }

        public RecorderAssignmentWindow(RecorderAssignmentWindowViewModel viewModel) : this()
        {
            DataContext = viewModel;
        }

    }
}
