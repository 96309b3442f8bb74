namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// View model of an <see cref="ErrorDialog"/>: a title, the error text, an optional detail text and one button that
    /// closes the dialog.
    /// </summary>
    public class ErrorDialogViewModel : ConfirmationDialogViewModel
    {
        public ErrorDialogViewModel(string title, string text, string detailText = null, double width = 400d, double iconBorderThickness = 0d)
            : base(title, text, width, new DialogButtonDefaultCancel())
        {
            DetailText = detailText;
            IconBorderThickness = iconBorderThickness;
            DialogStatus = DialogStatus.Error;
        }

        public string DetailText { get; }

        public double IconBorderThickness { get; }

        /// <summary>A dialog at most <paramref name="maxWidth"/> wide.</summary>
        public ErrorDialogViewModel(string title, string text, string detailText, double maxWidth)
            : this(title, text, detailText, maxWidth, 0d)
        {
        }
    }
}
