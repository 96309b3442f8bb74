using System;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// A UI element that shows a data source.
    /// </summary>
    public interface IDataSourceFrameworkElement
    {
        /// <summary>The model of the data source shown; streaming and alarm updates are written to it.</summary>
        Dranetia.Phoenix.Common.Model.DataSourceModel DataSourceModel { get; }
    }
}
