/*
 * A crop rectangle that can be read or set, with a change event.
 */
using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.Crop
{
    public interface ICropable
    {
        Rect CropBounds { get; set; }

        event EventHandler CropDataChanged;
    }
}
