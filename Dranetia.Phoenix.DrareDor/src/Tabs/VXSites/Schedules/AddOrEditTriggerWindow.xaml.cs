namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    using System.Windows;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.ViewModel;
    using GalaSoft.MvvmLight.Command;
    using ViewModel;
    using System.Windows.Markup;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AddOrEditTriggerWindow.xaml
    /// </summary>
    public partial class AddOrEditTriggerWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddOrEditTriggerWindow"/> class.
        /// </summary>
        public AddOrEditTriggerWindow()
        {
            // Builds the dialog from its XAML. This class has no logic of its own; the trigger
            // choice lives in the XAML.
            InitializeComponent();
        }
    }
}
