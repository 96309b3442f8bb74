/*
 * Lets a view model hold the action it invokes to request closing.
 */
using System;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public interface IRequestCloseViewModel
    {
        Action CloseAction { get; set; }
    }
}
