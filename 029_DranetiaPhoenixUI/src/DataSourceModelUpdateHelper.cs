using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI
{
    /// <summary>
    /// Keeps data source models up to date with the server.
    /// </summary>
    public class DataSourceModelUpdateHelper
    {
    }
}
