using System.ComponentModel;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The local administrator's login, used when no system can be reached. It closes with the view model's result.
    /// </summary>
    public partial class AdminLoginWindow : HighVisibilityDialog
    {
        public AdminLoginWindow()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.OldValue is INotifyPropertyChanged oldViewModel) oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                if (e.NewValue is INotifyPropertyChanged newViewModel) newViewModel.PropertyChanged += ViewModel_PropertyChanged;
            };
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AdminLoginWindowViewModel.DialogResult) && ((AdminLoginWindowViewModel)sender).DialogResult == true)
            {
                DialogResult = true;
            }
        }
    }
}
