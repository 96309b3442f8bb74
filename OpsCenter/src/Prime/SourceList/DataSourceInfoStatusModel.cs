using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Interfaces.Tooltip;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// One status line (e.g. PTZ locked) of a data source's info: its label and the state its icon shows.
    /// </summary>
    public class DataSourceInfoStatusModel
    {
        public DataSourceInfoStatusModel(string label, ToolTipCameraStatus status)
        {
            Label = label;
            Status = status;
        }

        public string Label { get; }

        public ToolTipCameraStatus Status { get; }
    }
}
