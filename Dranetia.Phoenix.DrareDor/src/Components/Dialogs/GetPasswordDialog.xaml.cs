/*
 * Code-behind for a password-entry dialog. The constructor makes the given view model the
 * DataContext and attaches the window to it. Once loaded, the dialog moves keyboard focus to the
 * password box named editPasswordTextbox. On closing, it copies the view model's DialogResult into
 * the window's.
 */
using System.ComponentModel;
using System.Linq; 
using System.Windows;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions; 

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{ 
    public partial class GetPasswordDialog : HighVisibilityDialog
    {
        public GetPasswordDialog(GetPasswordDialogViewModel dialogViewModel)
        {
            // Set before InitializeComponent, so bindings resolve against the view model as soon
            // as the markup loads.
            DataContext = dialogViewModel;
            InitializeComponent();
            dialogViewModel.AttachWindow(this);
            Loaded += GetPasswordDialog_Loaded;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The dialog answers with the button that was pressed, as ConfirmationDialog does.
            DialogResult = (DataContext as ConfirmationDialogViewModel)?.DialogResult;
        }

        private void GetPasswordDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //acquire editPasswordTextbox field and set it as focus item
                this.FindVisualChildren<SePasswordBox>()
                    .FirstOrDefault(obj => { return obj.Name == "editPasswordTextbox"; })?.SetFocus();
                
            }
            catch
            {
                // A focus failure is only traced; the dialog still opens and works without the
                // initial focus.
                System.Diagnostics.Trace.WriteLine("Error setting password dialog as focus.");
            }
        }
    }
}
