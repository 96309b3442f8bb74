/*
 * Shows a dialog whose WindowMode dependency property holds a tamper validation result, defaulting
 * to TamperFree, and whose OK button handler sets a true dialog result.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.ExportPlayer.Models;


namespace Dranetia.Phoenix.ExportPlayer.Views
{
    /// <summary>
    /// Interaction logic for TamperValidationWindow.xaml
    /// </summary>
    public partial class TamperValidationWindow : HighVisibilityDialog
    {

        /// <summary>
        /// A window that is never given a WindowMode reports TamperFree, the default in this
        /// metadata.
        /// </summary>
        public static readonly DependencyProperty WindowModeProperty =
            DependencyProperty.Register(nameof(WindowMode), typeof(ExportZipFileModel.TamperValidationResult), typeof(TamperValidationWindow), new FrameworkPropertyMetadata(ExportZipFileModel.TamperValidationResult.TamperFree));

        public TamperValidationWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult marks the dialog as accepted for the code that opened it.
            DialogResult = true;
        }

        public ExportZipFileModel.TamperValidationResult WindowMode
        {
            // The getter casts the stored value back to the enum; any value set through the
            // property already has that type.
            get { return (ExportZipFileModel.TamperValidationResult)GetValue(WindowModeProperty); }
            set { SetValue(WindowModeProperty, value); }
        }
    }
}
