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
            DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(HighVisibilityDialog), new PropertyMetadata(null, OnHeaderChanged));

        public static readonly DependencyProperty HeaderTextEmphasisProperty =
            DependencyProperty.Register(nameof(HeaderTextEmphasis), typeof(string), typeof(HighVisibilityDialog), new PropertyMetadata(null, OnHeaderChanged));

        public static readonly DependencyProperty HeaderMessageProperty =
            DependencyProperty.Register(nameof(HeaderMessage), typeof(string), typeof(HighVisibilityDialog));

        /// <summary>The dialog's heading; with <see cref="HeaderTextEmphasis"/> it also makes the window title.</summary>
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

        /// <summary>The part of the heading shown in bold after it (e.g. the name of the item edited).</summary>
        public string HeaderTextEmphasis
        {
            get => (string)GetValue(HeaderTextEmphasisProperty);
            set => SetValue(HeaderTextEmphasisProperty, value);
        }

        /// <summary>A line shown under the heading.</summary>
        public string HeaderMessage
        {
            get => (string)GetValue(HeaderMessageProperty);
            set => SetValue(HeaderMessageProperty, value);
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dialog = (HighVisibilityDialog)d;
            dialog.Title = string.IsNullOrEmpty(dialog.HeaderTextEmphasis) ? dialog.HeaderText : dialog.HeaderText + " " + dialog.HeaderTextEmphasis;
        }

        /// <summary>Whether the dialog is shown modally (ShowDialog): WPF keeps that in a private field of Window.</summary>
        public bool IsModal =>
            (bool)(typeof(Window).GetField("_showingAsDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(this) ?? false);
    }
}
