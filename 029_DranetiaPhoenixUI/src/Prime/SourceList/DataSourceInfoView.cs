using System.Windows.Controls;
using Dranetia.Phoenix.UI.Core.Components.Panels;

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

        /// <summary>
        /// The view model the hosting panel made for this view (the same one it sets as DataContext); cleared
        /// with it when the panel closes.
        /// </summary>
        public DataSourceInfoViewModel ViewModel { get; set; }

        /// <summary>
        /// The hover panel that shows this view.
        /// </summary>
        public HoverContentPanel ParentHoverContentPanel { get; set; }
    }
}
