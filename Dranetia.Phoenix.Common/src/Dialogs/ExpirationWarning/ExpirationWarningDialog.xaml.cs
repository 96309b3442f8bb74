namespace Dranetia.Phoenix.Common.Dialogs.ExpirationWarning
{
    /// <summary>
    /// Warns that licences expire soon or have expired; its data context is an <see cref="ExpirationWarningDialogViewModel"/>.
    /// </summary>
    public partial class ExpirationWarningDialog : HighVisibilityDialog
    {
        public ExpirationWarningDialog()
        {
            InitializeComponent();
        }
    }
}
