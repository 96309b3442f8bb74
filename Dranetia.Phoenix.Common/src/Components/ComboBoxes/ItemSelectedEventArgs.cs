using System;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Components.ComboBoxes
{
    /// <summary>
    /// An item picked in a filter box, with the input that picked it; the handler sets CloseDropDown to close the list.
    /// </summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        public ItemSelectedEventArgs(object item, InputEventArgs sourceEventArgs)
        {
            Item = item;
            SourceEventArgs = sourceEventArgs;
        }

        public object Item { get; }

        public InputEventArgs SourceEventArgs { get; }

        public bool CloseDropDown { get; set; }
    }
}
