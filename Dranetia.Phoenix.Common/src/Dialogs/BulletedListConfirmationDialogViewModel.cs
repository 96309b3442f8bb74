using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A confirmation that lists items as bullets below its message (failed devices, errors), or result paragraphs,
    /// with an optional footer.
    /// Without buttons it gets a default "OK".
    /// </summary>
    public class BulletedListConfirmationDialogViewModel : ConfirmationDialogViewModel
    {
        private string _footerText;
        private bool _isHighlightedDialogText;

        public BulletedListConfirmationDialogViewModel(string title, string message, IEnumerable<string> bulletedItems, params DialogButtonModel[] buttons)
            : base(title, message, buttons)
        {
            BulletedItems = (bulletedItems ?? Enumerable.Empty<string>()).ToList();
        }

        /// <summary>
        /// A dialog whose body is made of result paragraphs (a header, bullets or text, a footer and nested results).
        /// </summary>
        public BulletedListConfirmationDialogViewModel(string title, string message, IList<ResultFormatSetting> results, params DialogButtonModel[] buttons)
            : base(title, message, buttons)
        {
            BulletedItems = new List<string>();
            Results = results ?? new List<ResultFormatSetting>();
        }

        public IList<string> BulletedItems { get; }

        public IList<ResultFormatSetting> Results { get; } = new List<ResultFormatSetting>();

        public string FooterText
        {
            get { return _footerText; }
            set { Set(ref _footerText, value); }
        }

        /// <summary>
        /// Shows the message in bold.
        /// </summary>
        public bool IsHighlightedDialogText
        {
            get { return _isHighlightedDialogText; }
            set { Set(ref _isHighlightedDialogText, value); }
        }
    }
}
