/*
 * Code-behind for a WPF user control: the constructor builds the control from its XAML markup, and
 * two public constants hold the column indices 0 and 2.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public partial class NotificationSettingsView : UserControl
    {
        #region Constructors

        public NotificationSettingsView()
        {
            // Creates the elements declared in the XAML, so named elements stay null until this
            // call has run.
            InitializeComponent();
        }

        #endregion

        #region Public Members

        public const int FIRST_COLUMN = 0;
        public const int SECOND_COLUMN = 2;

        #endregion
    }
}
