using System.Windows;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Shared.Dialogs
{
    /// <summary>
    /// The change-password dialog; it hands its password boxes to its <see cref="ChangePasswordWindowViewModel"/>.
    /// </summary>
    public partial class ChangePasswordWindow : Window, ICloseable
    {
        public ChangePasswordWindow()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is ChangePasswordWindowViewModel viewModel)
                {
                    viewModel.CurrentPasswordBox = CurrentPasswordBox;
                    viewModel.NewPasswordBox = NewPasswordBox;
                    viewModel.ConfirmPasswordBox = ConfirmPasswordBox;
                }
            };
        }
    }
}
