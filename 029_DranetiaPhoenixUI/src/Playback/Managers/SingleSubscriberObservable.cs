using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// An observable with one subscriber at a time.
    /// </summary>
    public class SingleSubscriberObservable
    {
    }
}
