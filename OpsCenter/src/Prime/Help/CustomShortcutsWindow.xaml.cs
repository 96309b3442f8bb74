/*
 * Code-behind for a dialog window built from its XAML markup; the constructor only loads that
 * markup and adds no behavior of its own.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime.Help
{
    /// <summary>
    /// Interaction logic for CustomShortcutsWindow.xaml
    /// </summary>
    public partial class CustomShortcutsWindow : DialogWindow
    {
        public CustomShortcutsWindow()
        {
            InitializeComponent();
        }
    }
}
