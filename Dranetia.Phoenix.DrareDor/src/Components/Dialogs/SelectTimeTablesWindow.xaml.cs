/*
 * Code-behind for a dialog derived from HighVisibilityDialog that also implements ICloseable; its
 * constructor only loads the XAML layout.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Select Timetable Dialog.
    /// </summary>
    public partial class SelectTimeTablesWindow : HighVisibilityDialog, ICloseable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectTimeTablesWindow()
        {
            // Builds the dialog's content from its XAML markup before the dialog is shown.
            InitializeComponent();
        }
    }
}
