using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The base of the PTZ preset providers.
    /// </summary>
    public abstract class PresetProviderBase
    {
    }
}
