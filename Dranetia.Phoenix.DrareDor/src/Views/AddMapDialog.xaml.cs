/*
 * Code-behind for a dialog window whose constructor only loads the XAML markup through
 * InitializeComponent.
 */
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public partial class AddMapDialog : DialogWindow
    {
        #region Constructor
        public AddMapDialog()
            : base()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
