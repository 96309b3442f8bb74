using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// The view of a data source's info.
    /// </summary>
    public class DataSourceInfoView : UserControl
    {
    }
}
