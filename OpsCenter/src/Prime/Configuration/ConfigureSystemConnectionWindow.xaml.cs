using System;
using System.Windows.Markup;

using System.ComponentModel;

using Dranetia.Phoenix.Common.Dialogs;

using ValidationHelper = System.ComponentModel.DataAnnotations.Validator;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for ConfigureSystemConnectionWindow.xaml
    /// </summary>
    public partial class ConfigureSystemConnectionWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Copies the view model's DialogResult onto the window when it closes, so callers of
        /// ShowDialog see the outcome the view model decided.
        /// </summary>
        public ConfigureSystemConnectionWindow()
        {
            InitializeComponent();
        }

        private ConfigureSystemConnectionWindowViewModel ViewModel => DataContext as ConfigureSystemConnectionWindowViewModel;

        protected override void OnClosing(CancelEventArgs e)
        {
            if (null != ViewModel)
            {
                try
                {
                    // Setting DialogResult throws InvalidOperationException when the window was
                    // not shown modally; that case is swallowed so closing still goes ahead.
                    DialogResult = ViewModel.DialogResult;
                }
                catch (InvalidOperationException)
                {
                    // We don't really care, we just don't want the error to show in the UI
                }
            }
            base.OnClosing(e);
        }
    }
}
