using System.Windows;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A dialog that stays in front of the application's windows until it is answered.
    /// </summary>
    public class HighVisibilityDialog : DialogWindow
    {
        public HighVisibilityDialog()
        {
            WindowStyle = WindowStyle.ToolWindow;
        }

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(HighVisibilityDialog), new PropertyMetadata(null));

        /// <summary>The heading shown at the top of the dialog.</summary>
        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public static readonly DependencyProperty IsHeaderVisibleProperty =
            DependencyProperty.Register(nameof(IsHeaderVisible), typeof(bool), typeof(HighVisibilityDialog), new PropertyMetadata(true));

        /// <summary>Whether the dialog shows its heading.</summary>
        public bool IsHeaderVisible
        {
            get => (bool)GetValue(IsHeaderVisibleProperty);
            set => SetValue(IsHeaderVisibleProperty, value);
        }
    }
}
