/*
 * Code-behind for a high-visibility certificate warning dialog; the supplied view model is set as
 * DataContext before the markup loads.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public partial class CertificateWarningDialog : HighVisibilityDialog
    {
        public CertificateWarningDialog(CertificateWarningDialogViewModel certificateWarningDialogViewModel)
        {
            DataContext = certificateWarningDialogViewModel;
            InitializeComponent();
        }
    }
}
