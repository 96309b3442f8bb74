using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for SaveTemplateWindow.xaml
    /// </summary>
    public partial class SaveTemplateWindow : HighVisibilityDialog
    {
        public SaveTemplateWindow()
        {
            InitializeComponent();

            // Selection waits for Loaded because the text box only takes focus and selection once
            // the dialog is shown, not during construction.
            Loaded += SaveTemplateWindow_Loaded;
        }

        private void SaveTemplateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Select all the text in the template name to make it easier to overwrite.
            templateName.SelectAll();
        }
    }
}
