using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
    /// <summary>
    /// A toggle button that opens a popup (base of the image and simple popup buttons).
    /// </summary>
    public class BasePopupButton : ToggleButton
    {
        /// <summary>
        /// Raised when the button is checked, before its popup opens, so the owner can fill the popup.
        /// </summary>
        public event EventHandler PopupOpening;

        protected override void OnChecked(RoutedEventArgs e)
        {
            PopupOpening?.Invoke(this, EventArgs.Empty);
            base.OnChecked(e);
            ApplyTemplate();
            PopupOpened?.Invoke(GetTemplateChild("PART_Popup") ?? this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the button is checked, after its popup opened; the sender is that popup (the template's PART_Popup).
        /// </summary>
        public event EventHandler PopupOpened;
    }
}
