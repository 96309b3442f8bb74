/*
 * Declares a HighVisibilityDialog window whose content and behavior come from its XAML and base
 * class.
 */
using System.Windows;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.UI.Util;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Events;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Interaction logic for AddPresetWindow.xaml
    /// </summary>
    public partial class AddPresetWindow : HighVisibilityDialog
    {
        public AddPresetWindow()
        {
            // Loads the XAML-defined content; nothing else is set up here.
            InitializeComponent();
        }
    }
}
