/*
 * Dialog for launching a saved view: it forces software rendering once loaded, fills an info
 * tooltip from string resources, and runs the launch command when the destination dropdown closes
 * with the pointer over the launch button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.UI.View;
using Unity;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher
{
    /// <summary>
    /// Interaction logic for SavedViewLauncherWindow.xaml
    /// </summary>
    public partial class SavedViewLauncherWindow : DialogWindow
    {
        public SavedViewLauncherWindow()
        {
            Loaded += delegate (object s, RoutedEventArgs e) {
                this.ForceSoftwareRenderingForWindow();
            };

            InitializeComponent();
            // Named elements exist only after InitializeComponent, so this assignment must follow
            // it.
            infoToolTipText.Text = PhoenixStrings.ForceSavedViewAcceptanceInfoHoverText;
        }

        private void AddDestList_DropDownClosed(object sender, EventArgs e)
        {
            var parentButton = (Mouse.DirectlyOver as DependencyObject).FindVisualParent<Button>();
            // A click on the launch button that closes the dropdown is caught here, so that one
            // click also launches, if the command can execute.
            if (parentButton == launchButton) launchButton.Command.ExecuteIfCan();
        }
    }
}
