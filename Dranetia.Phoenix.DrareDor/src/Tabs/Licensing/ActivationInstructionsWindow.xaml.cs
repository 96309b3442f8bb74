/*
 * Dialog window code-behind whose constructor only builds its XAML-defined content; it adds no
 * members of its own.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ActivationInstructionsWindow : DialogWindow, ICloseable
    {
        public ActivationInstructionsWindow()
        {
            InitializeComponent();
        }
    }
}
