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
    }
}
