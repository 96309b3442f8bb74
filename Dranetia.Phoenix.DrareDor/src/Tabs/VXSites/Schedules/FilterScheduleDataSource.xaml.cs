namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    using System.Windows.Controls;
    /// <summary>
    /// Interaction logic for FilterScheduleDataSource.xaml
    /// </summary>
    public partial class FilterScheduleDataSource : UserControl
    {
        #region ' Constructor(s) '

        /// <summary>
        /// Initializes a new instance of the FilterScheduleDataSource class.
        /// </summary>
        public FilterScheduleDataSource()
        {
            // Loads the XAML layout that holds the tag selector.
            InitializeComponent();
        }

        #endregion
    }
}
