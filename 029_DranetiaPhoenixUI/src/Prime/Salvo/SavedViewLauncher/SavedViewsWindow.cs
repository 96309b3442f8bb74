using System;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher
{
    /// <summary>
    /// The window that lists the saved views.
    /// </summary>
    public class SavedViewsWindow : Window
    {
    }
}
