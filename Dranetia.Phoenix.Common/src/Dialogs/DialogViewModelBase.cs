using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// Base of the view models of the product's dialogs: the title, the text and the layout of the dialog.
    /// </summary>
    public class DialogViewModelBase : CommonViewModelBase
    {
        private string _dialogTitle;
        private string _dialogEmphasizedTitle;
        private string _dialogText;
        private double _dialogWidth = 400;
        private DialogStatus _dialogStatus;
        private bool _isHeaderVisible = true;
        private bool _isHeaderLineVisible = true;
        private bool _isFooterLineVisible = true;

        public string DialogTitle
        {
            get { return _dialogTitle; }
            set { Set(ref _dialogTitle, value); }
        }

        /// <summary>
        /// A part of the title shown in bold after the title.
        /// </summary>
        public string DialogEmphasizedTitle
        {
            get { return _dialogEmphasizedTitle; }
            set { Set(ref _dialogEmphasizedTitle, value); }
        }

        public string DialogText
        {
            get { return _dialogText; }
            set { Set(ref _dialogText, value); }
        }

        public double DialogWidth
        {
            get { return _dialogWidth; }
            set { Set(ref _dialogWidth, value); }
        }

        public DialogStatus DialogStatus
        {
            get { return _dialogStatus; }
            set { Set(ref _dialogStatus, value); }
        }

        public bool IsHeaderVisible
        {
            get { return _isHeaderVisible; }
            set { Set(ref _isHeaderVisible, value); }
        }

        public bool IsHeaderLineVisible
        {
            get { return _isHeaderLineVisible; }
            set { Set(ref _isHeaderLineVisible, value); }
        }

        public bool IsFooterLineVisible
        {
            get { return _isFooterLineVisible; }
            set { Set(ref _isFooterLineVisible, value); }
        }

        /// <summary>
        /// Called by the dialog once its content has been rendered.
        /// </summary>
        public virtual void OnContentRendered()
        {
        }

        private bool? _dialogResult;

        /// <summary>
        /// The result of the button that closed the dialog; null while no button closed it.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            protected set { Set(ref _dialogResult, value); }
        }
    }
}
