/*
 * Code-behind for the source selection user control; the constructor only loads the XAML, and the
 * class has no other logic.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Collections;


namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for SourceSelection.xaml
    /// </summary>
    public partial class SourceSelection : UserControl
    {
        public SourceSelection()
        {
            InitializeComponent();
        }

    }
}
