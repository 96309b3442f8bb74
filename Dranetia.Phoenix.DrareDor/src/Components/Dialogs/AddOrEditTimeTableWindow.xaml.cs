using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public partial class AddOrEditTimeTableWindow : HighVisibilityDialog
    {
        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AddOrEditTimeTableWindow()
        {
            // Loads the XAML layout, which holds the name box, the time table, the date range
            // check box and the two date pickers.
            this.InitializeComponent();
            // The table changes its cells in place, which a binding doesn't see: each clicked cell writes them back.
            timeTable.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => timeTable.GetBindingExpression(TimeTable.SelectedCellsProperty)?.UpdateSource()));
        }
        #endregion Constructors and Destructors
    }
}
