using Dranetia.Phoenix.Common.Dialogs;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for EditEventDetailsWindow.xaml
    /// </summary>
    public partial class EditEventDetailsWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditEventDetailsWindow"/> class.
        /// </summary>
        public EditEventDetailsWindow()
        {
            InitializeComponent();
        }

        private void OnCustomDisplayName_Checked(object sender, RoutedEventArgs e)
        {
            // Focusing and selecting the whole name lets the user overwrite the text at once as
            // soon as the custom name option is turned on.
            SituationName.Focus();
            SituationName.SelectAll();
        }
    }
}
