using System.Windows.Controls;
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
        }
        #endregion Constructors and Destructors
    }
}
