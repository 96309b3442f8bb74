using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DataTypes.Enum
{
    /// <summary>
    /// What a double click on a source does.
    /// </summary>
    public enum SourceDoubleClickOptions
    {
        TakeNoAction,
        AssignNextEmptyOrSelectedCell,
        AssignStreamInSelectedCell,
        NewGrid,
        NewWindow,
        OpenInLayoutOption,
        OpenStreamInExternalWindow,
    }
}
