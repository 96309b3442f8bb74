using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// The view of a data source's info, shown in a hover panel.
    /// </summary>
    public class DataSourceInfoView : UserControl
    {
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
