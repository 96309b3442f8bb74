using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Prime.Salvo.Models
{
    /// <summary>
    /// A destination (monitor or cell) of a saved view.
    /// </summary>
    public class DestinationModel
    {
    }
}
