using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// The view of a data source's info, shown as the hover content of a source list entry or a cell's name label.
    /// </summary>
    public partial class DataSourceInfoView : UserControl
    {
        public DataSourceInfoView()
        {
            InitializeComponent();
        }

        /// <summary>The view model shown (the DataContext the panel sets).</summary>
        public DataSourceInfoViewModel ViewModel
        {
            get { return DataContext as DataSourceInfoViewModel; }
            set { DataContext = value; }
        }

        /// <summary>The hover panel that holds this view.</summary>
        public DataSourceInfoHoverContentPanel ParentHoverContentPanel { get; set; }
    }
}
