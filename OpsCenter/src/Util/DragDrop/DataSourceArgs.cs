using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Interfaces.Streaming;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// Data sources dropped on a target, and where they were dropped.
    /// </summary>
    public class DataSourceArgs
    {
        public IDropInfo DropInfo { get; set; }

        public List<IDataSourceStartInfo> LaunchDataSources { get; set; }
    }
}
