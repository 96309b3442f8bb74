using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.Common.Playback
{
    /// <summary>
    /// The base of the VCR controls view models.
    /// </summary>
    public abstract class VcrControlsViewModelBase : ViewModelBase
    {
    }
}
