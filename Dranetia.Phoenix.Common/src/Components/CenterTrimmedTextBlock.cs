using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A text block that trims its text in the middle.
    /// </summary>
    public class CenterTrimmedTextBlock : TextBlock
    {
    }
}
