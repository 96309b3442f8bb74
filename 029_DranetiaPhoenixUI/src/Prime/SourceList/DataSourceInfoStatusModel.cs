using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// One status line (e.g. PTZ locked) of a data source's info.
    /// </summary>
    public class DataSourceInfoStatusModel
    {
    }
}
