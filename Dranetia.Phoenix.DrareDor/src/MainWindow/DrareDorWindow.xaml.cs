/*
 * Main themed window that saves and restores its position, can be dragged by its header, and shows
 * a user menu below a toggle button. When it closes, it saves the view model's state, closes its
 * non-modal windows and cleans up. The close command first asks the global window manager for
 * confirmation, then sends an exit message before closing.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Login;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.MainWindow
{
    /// <summary>
    /// Interaction logic for DrareDorWindow.xaml
    /// </summary>
    public partial class DrareDorWindow : ThemedWindow, ICloseable
    {
        /// <summary>
        /// Resolved once and shared by every instance of this window.
        /// </summary>
        private static readonly IGlobalWindowManager GlobalWindowManager = Dranetia.Phoenix.DrareDor.ViewModel.ViewModelLocator.Resolve<IGlobalWindowManager>();
        private const string WINDOWPOSITION_APPSETTINGKEY = "DrareDorWindowPosition";
        public DrareDorWindow()
        {
            InitializeComponent();
            // The window position is stored in Settings.Default under the key above and restored
            // from there.
            this.EnabledSaveRestorePositionHelper(WINDOWPOSITION_APPSETTINGKEY, Settings.Default);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (DataContext is DrareDorWindowViewModel vm)
            {
                // State is saved before the non-modal windows are closed and before Cleanup runs.
                vm.SaveState();
                vm.CloseAllNonModalWindows();
            }
            ViewModel?.Cleanup();
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be held down, which this MouseLeftButtonDown
            // handler guarantees.
            DragMove();
        }

        private DrareDorWindowViewModel ViewModel => DataContext as DrareDorWindowViewModel;


        private void UserMenuBtnClick(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            ContextMenu contextMenu = toggleButton.ContextMenu;

            // A second click while the menu is open just closes it.
            if (contextMenu.IsOpen)
            {
                contextMenu.IsOpen = false;
                return;
            }

            contextMenu.PlacementTarget = toggleButton;
            contextMenu.Placement = PlacementMode.Relative;
            // Relative placement plus an offset equal to the button's height puts the menu's top
            // edge at the button's bottom edge.
            contextMenu.VerticalOffset = toggleButton.ActualHeight;
            contextMenu.IsOpen = true;
        }

        private void UserMenuClosed(object sender, RoutedEventArgs e)
        {
            // Unchecks the toggle whenever the menu closes, however it was dismissed, so the
            // button state matches the menu.
            this.userMenuButton.IsChecked = false;
        }

        protected override void ExecuteCloseWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            // Nothing happens unless the user confirms exit.
            if (GlobalWindowManager.PromptToExitApplication())
            {
                var viewModel = DataContext as DrareDorWindowViewModel;
                // The base close runs only after the exit message has been awaited; without a view
                // model, the window closes straight away.
                Dispatcher.Invoke(async () =>
                {
                    if (viewModel != null)
                        await viewModel.SendMessageOnApplicationExitAsync();
                    base.ExecuteCloseWindowCommand(target, e);
                }).RunAsync();
            }
        }
    }
}
